/*
 * Builds a static table of worlds (sets) of ten stages each when its object wakes, and works out
 * star totals from per-level strings saved in PlayerPrefs. Awake chooses 5 or 10 sets depending on
 * whether the PresaoKraj key exists, seeds the money and first-level keys on a fresh save, assigns
 * each set's star threshold, then calls RecountTotalStars. AWholeNewWorld grows the table to ten
 * sets at runtime, unlocks further worlds from the current star count and loads a scene. All of
 * this state is static, and the swipe control reads SetsInGame and currentStarsNEW directly.
 */
using UnityEngine;

public class StagesParser : MonoBehaviour {

    static public int totalSets = 0;
    static public Set[] SetsInGame;

    private string xmlName = "StarsAndStages.xml";

    public static bool stagesLoaded = false;
    private bool prefs;
    public static bool saving = false;
    private int tour;
    public static int totalStars = 0;
    public static int currentStars = 0;
    public static int currSetIndex = 0;
    public static int currStageIndex = 0;
    public static int[] currWorldGridIndex = new int[10];

    public static bool[] unlockedWorlds = new bool[10];
    public static bool[] openedButNotPlayed = new bool[10];
    public static bool isJustOpened = false;
    public static bool NemaRequiredStars_VratiULevele = false;
    public static bool nemojDaAnimirasZvezdice = false;

    public static int starsGained = 0;
    public static int animate = 0;
    public static int currentMoney = 0;
    public static int numberGotKilled = 0;

    // FOR WORLD MAP SCENE
    public static int lastOpenedNotPlayedYet = 1;
    public static int lastUnlockedWorldIndex = 0;
    public static int worldToFocus = 0;
    public static int levelToFocus = 0;

    public static int currentWorld = 1;
    public static int currentLevel = 1;
    public static int totalWorlds = 5;

    public static int currentStarsNEW = 0;

    public static bool maska = false;

	/// <summary>
	/// DontDestroyOnLoad keeps this object, and with it the static tables, alive across scene
	/// loads. The order of steps matters: SetsInGame must be built before thresholds are assigned
	/// and before RecountTotalStars walks it.
	/// </summary>
	void Awake(){
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		transform.name = "StagesParserManager";
		
		DontDestroyOnLoad(gameObject);
		
		// On a first launch the in-memory money, 0, is written so that later GetInt calls find the
		// key.
		if(!PlayerPrefs.HasKey("TotalMoney")) {
			PlayerPrefs.SetInt("TotalMoney", currentMoney);
			PlayerPrefs.Save();
		}
			
		else {
			currentMoney = PlayerPrefs.GetInt("TotalMoney");
		}


        // PresaoKraj is written by AWholeNewWorld. Without it only five sets exist, which is why
        // the later block setting thresholds for sets 5 to 9 repeats this same check.
        if (PlayerPrefs.HasKey("PresaoKraj")) {
            maska = true;
            totalSets = 10;
        } else {
            totalSets = 5;
        }

		SetsInGame = new Set[totalSets];

		// Each set gets ten stages and a one-based string ID, and TotalStarsInStage grows by 30,
		// three stars per stage.
		for (int setNumber = 0; setNumber < totalSets; setNumber++) {
			int stagesOnSet = 10;
			SetsInGame[setNumber] = new Set(stagesOnSet);
			SetsInGame[setNumber].StagesOnSet = stagesOnSet;
			SetsInGame[setNumber].SetID = (setNumber + 1).ToString();
			SetsInGame[setNumber].TotalStarsInStage += 3*stagesOnSet;
		}

	

		//if state says new Game Started
		if(!PlayerPrefs.HasKey("Level1")){
			// A fresh save stores level 1 as "1#0#0". RecountTotalStars reads the middle field as
			// the star count, so level 1 gets 0 stars instead of the -1 it stores for a missing
			// key.
			PlayerPrefs.SetString("Level1", "1#0#0");
			PlayerPrefs.Save();
		}

        if (PlayerPrefs.HasKey("PresaoKraj")) {
            SetsInGame[5].StarRequirement = 106;
            SetsInGame[6].StarRequirement = 140;
            SetsInGame[7].StarRequirement = 165;
            SetsInGame[8].StarRequirement = 192;
            SetsInGame[9].StarRequirement = 221;
        }

		totalStars = 0;
		currentStars = 0;
		// totalStars is the maximum possible, three per stage: 5 sets give 150 and 10 give 300.
		// Negative per-stage values add nothing to currentStars.
		for (int setNumber = 0; setNumber < totalSets; setNumber++) {
			totalStars += 3*SetsInGame[setNumber].StagesOnSet;
			for (int stage = 0; stage < SetsInGame[setNumber].StagesOnSet; stage++) {
				currentStars += (SetsInGame[setNumber].GetStarOnStage(stage)<0)? 0 : SetsInGame[setNumber].GetStarOnStage(stage);
			}
		}
		// This cached value stands only until RecountTotalStars recomputes currentStarsNEW at the
		// end of Awake.
		if(PlayerPrefs.HasKey("CurrentStars")){
			currentStarsNEW = PlayerPrefs.GetInt("CurrentStars");
		}

		
		stagesLoaded = true;

		prefs = false;
		if(!PlayerPrefs.HasKey("Tour"))
			tour = 1;
		else
			tour = PlayerPrefs.GetInt("Tour");

		// The swipe control opens a world only when currentStarsNEW is at least that set's
		// StarRequirement. For example, with 50 stars, sets 0, 1 and 2 (0, 21, 44) qualify and set
		// 3 (69) does not.
		SetsInGame[0].StarRequirement = 0;
		SetsInGame[1].StarRequirement = 21;
		SetsInGame[2].StarRequirement = 44;
		SetsInGame[3].StarRequirement = 69;
		SetsInGame[4].StarRequirement = 96;
			RecountTotalStars();

		stagesLoaded = true;
	}

    /// <summary>
    /// If PresaoKraj already exists, this only loads scene 1. Otherwise it writes the key, rebuilds
    /// the table as ten sets with all ten thresholds, and sets currSetIndex to 5.
    /// </summary>
    public static void AWholeNewWorld() {

        if (PlayerPrefs.HasKey("PresaoKraj")) {//POKRENULA PONOVO PRIKLJUCAK
            Application.LoadLevel(1);
        } else {//POKRENULA PRVI PUT PRIKLJUCAK
            maska = true;
            PlayerPrefs.SetInt("PresaoKraj", 1);
            PlayerPrefs.Save();
            totalSets = 10;
            totalStars = 0;

            SetsInGame = new Set[totalSets];
            for (int setNumber = 0; setNumber < totalSets; setNumber++) {
                int stagesOnSet = 10;
                SetsInGame[setNumber] = new Set(stagesOnSet);
                SetsInGame[setNumber].StagesOnSet = stagesOnSet;
                SetsInGame[setNumber].SetID = (setNumber + 1).ToString();
                SetsInGame[setNumber].TotalStarsInStage += 3 * stagesOnSet;
                totalStars += 3 * SetsInGame[setNumber].StagesOnSet;
            }

            SetsInGame[0].StarRequirement = 0;
            SetsInGame[1].StarRequirement = 21;
            SetsInGame[2].StarRequirement = 44;
            SetsInGame[3].StarRequirement = 69;
            SetsInGame[4].StarRequirement = 96;
            SetsInGame[5].StarRequirement = 106;
            SetsInGame[6].StarRequirement = 140;
            SetsInGame[7].StarRequirement = 165;
            SetsInGame[8].StarRequirement = 192;
            SetsInGame[9].StarRequirement = 221;


            currSetIndex = 5;

            // Each threshold already met unlocks the world after lastUnlockedWorldIndex and stores
            // its first level as "N#0#0". For example, with lastUnlockedWorldIndex 4 and 150
            // stars, both checks pass: worlds 5 and 6 unlock, and Level51 and Level61 are written.
            if (currentStarsNEW >= 106) {
                unlockedWorlds[lastUnlockedWorldIndex + 1] = true;//posto nije otkljucala vec postojeci novi deo
                openedButNotPlayed[lastUnlockedWorldIndex + 1] = true;
                lastUnlockedWorldIndex++;

                //otkljucaj mu prvi LEVEL u OVOM JEDNOM SVETU
                PlayerPrefs.SetString("Level" + (lastUnlockedWorldIndex * 10 + 1), (lastUnlockedWorldIndex * 10 + 1) + "#0#0");
            }
            if (currentStarsNEW >= 140) {
                unlockedWorlds[lastUnlockedWorldIndex + 1] = true;//posto nije otkljucala vec postojeci novi deo
                openedButNotPlayed[lastUnlockedWorldIndex + 1] = true;
                lastUnlockedWorldIndex++;

                //otkljucaj mu prvi LEVEL u OVOM JEDNOM SVETU
                PlayerPrefs.SetString("Level" + (lastUnlockedWorldIndex * 10 + 1), (lastUnlockedWorldIndex * 10 + 1) + "#0#0");
            }
            // The recount runs after the new level keys are written, so those first levels count
            // as 0 stars rather than -1.
            RecountTotalStars();
            Application.LoadLevel(3);//replay postojeci scene_izbor_sveta
        }//end else
    }//end AWholenewstage

    /// <summary>
    /// Rebuilds all ten sets and marks every world unlocked. It then stores each level 1 to 100 as
    /// "N#3#0", which RecountTotalStars reads as three stars per level, and writes PresaoKraj so
    /// the next Awake also builds ten sets.
    /// </summary>
    private void OtkljucajSveSVEEEEEE() {

        totalSets = 10;
        totalStars = 0;

        SetsInGame = new Set[totalSets];
        for (int setNumber = 0; setNumber < totalSets; setNumber++) {
            int stagesOnSet = 10;
            SetsInGame[setNumber] = new Set(stagesOnSet);
            SetsInGame[setNumber].StagesOnSet = stagesOnSet;
            SetsInGame[setNumber].SetID = (setNumber + 1).ToString();
            SetsInGame[setNumber].TotalStarsInStage += 3 * stagesOnSet;
            totalStars += 3 * SetsInGame[setNumber].StagesOnSet;
            unlockedWorlds[setNumber] = true;
        }

        SetsInGame[0].StarRequirement = 0;
        SetsInGame[1].StarRequirement = 21;
        SetsInGame[2].StarRequirement = 44;
        SetsInGame[3].StarRequirement = 69;
        SetsInGame[4].StarRequirement = 96;
        SetsInGame[5].StarRequirement = 106;
        SetsInGame[6].StarRequirement = 140;
        SetsInGame[7].StarRequirement = 165;
        SetsInGame[8].StarRequirement = 192;
        SetsInGame[9].StarRequirement = 221;

        for (int j = 0; j < totalSets; j++) {
            for (int k = 0; k < 10; k++) {
                PlayerPrefs.SetString("Level" + (j * 10 + k + 1), (j * 10 + k + 1) + "#3#0");
            }
        }

        maska = true;
        PlayerPrefs.SetInt("PresaoKraj", 1);
        PlayerPrefs.Save();
    }

	/// <summary>
	/// Recomputes per-set and overall stars from PlayerPrefs. Keys are global and one-based: set s,
	/// stage t uses "Level" + (s*10 + t + 1), so set 2, stage 3 is Level24. A stored "24#2#0"
	/// splits on '#' and gives 2 stars. A missing key stores -1 for that stage and adds nothing.
	/// int.Parse throws if the middle field is not numeric.
	/// </summary>
	public static void RecountTotalStars() {
		currentStarsNEW = 0;

		for (int set = 0; set < totalSets; set++) {
			SetsInGame[set].CurrentStarsInStageNEW = 0;
			for (int stage = 0; stage < SetsInGame[set].StagesOnSet; stage++) {
				if (PlayerPrefs.HasKey("Level" + (set * 10 + stage + 1))) {
					string[] pomoc = new string[3];
					string levelStars = PlayerPrefs.GetString("Level" + (set * 10 + stage + 1));
					//by string split
					pomoc = levelStars.Split('#');
					SetsInGame[set].SetStarOnStage(stage, int.Parse(pomoc[1]));
						//and then parse second string to int and know to calculate currentNumberofStarsOnSet
					SetsInGame[set].CurrentStarsInStageNEW += int.Parse(pomoc[1]);
				} else {
					SetsInGame[set].SetStarOnStage(stage, -1);
				}
			}
			currentStarsNEW += SetsInGame[set].CurrentStarsInStageNEW;
		}
	}
}
