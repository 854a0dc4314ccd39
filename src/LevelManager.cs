/*
 * Builds and drives a level-select screen for the set at StagesParser.currSetIndex. Awake runs
 * initLevels, which reads each stage's saved stars from PlayerPrefs and records them in
 * StagesParser. It then shows a locked or open board, with star and leaf children, for each stage.
 * Start moves the LifeManager object under the back-button holder and configures the SwipeLevels
 * control. Update then slides the obj pages horizontally from its smoothValue each frame, and
 * plays star animations once when StagesParser.animate is raised for this set. Scene objects are
 * found by path strings built from prefix, so renaming a child breaks the lookups.
 */
using UnityEngine;
using System.Collections;

public class LevelManager : MonoBehaviour {
	public SwipeLevels swipeCtrl;
	/// <summary>
	/// Pages that Update lays out side by side; the array's length is also the swipe control's
	/// maxValue.
	/// </summary>
	public Transform[] obj = new Transform[0];
	public float minXPos;
	public float maxXPos;
	public float xDist;
	public float swipeSmoothFactor=1;
	/// <summary>
	/// Reciprocal of xDist, set in Start.
	/// </summary>
	private float xDistFactor;

	public Sprite[] arrayOfWorlds = new Sprite[0];
	private GameObject clickedOnObj;

	/// <summary>
	/// Root path for stage boards; animateOneStar switches it between Grid1/ and Grid2/, and every
	/// later path lookup uses the new value.
	/// </summary>
	public string prefix = "Grid1/";

	public Sprite[] arrayOfLeafs = new Sprite[0];

	private float rememberYPos;

	TextMesh statistika;
	TextMesh txtCurrentWorldName;
	TextMesh txtCurrentWorldNameShadow;

	//------
	int currentLevelStars;

	Vector3 btnBackPos;
	
	Transform lifeManager;
	Transform holderLife;


	void Awake(){

		initLevels();
	}

	void initLevels(){

		// Only Grid1 is moved, to y -2.5; its x is kept.
		GameObject.Find("Grid1").transform.position = new Vector2(GameObject.Find("Grid1").transform.position.x,-2.5f);


		//Red za dugme Back
		btnBackPos = Camera.main.ScreenToWorldPoint(new Vector3(Vector3.zero.x+Screen.width/15, Screen.height, 1 )) + Vector3.forward * 5;

		// btnBackPos is a screen point one fifteenth of the width from the left at the top edge,
		// one unit in front of the camera, pushed 5 units forward; only its x and y are used, with
		// z forced to -1.
		GameObject.Find("HolderButtonBack").transform.position = new Vector3(btnBackPos.x,btnBackPos.y,-1);

		//Total.

		btnBackPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 1 )) + Vector3.forward * 5;

		// The same field is reused for the top-right corner, which anchors the total bar.
		GameObject.Find("HolderTotalBar").transform.position = new Vector3(btnBackPos.x,btnBackPos.y,-1);

		//---------

		GameObject.Find("TotalCoinsText_Main").GetComponent<TextMesh>().text = PlayerPrefs.GetInt("TotalMoney").ToString();

		int k;
		int currentSet = StagesParser.currSetIndex;
		// Reset before the loop so the sum below counts each stage once, even if initLevels runs
		// again.
		StagesParser.SetsInGame[currentSet].CurrentStarsInStageNEW = 0;

		string[] delovi;
		// Repeat as much as needed
		for(k=0; k <(StagesParser.SetsInGame[currentSet].StagesOnSet); k++){

			// getting current stage
			if(PlayerPrefs.HasKey("Level"+((currentSet)*10+k+1))){


				// Keys count from 1 across sets of ten: set index 1 with stage index 2 gives
				// Level13.
				string s = PlayerPrefs.GetString("Level"+((currentSet)*10+k+1));
				// The second '#'-separated field holds the star count; a value with no such field,
				// or a non-number there, throws and stops initLevels.
				delovi = s.Split('#');

				StagesParser.SetsInGame[currentSet].SetStarOnStage(k, int.Parse(delovi[1]) );
				StagesParser.SetsInGame[currentSet].CurrentStarsInStageNEW += int.Parse(delovi[1]);

			}else{
				// A missing key marks the stage locked with -1, which the check below turns into
				// the LevelClose board.
				StagesParser.SetsInGame[currentSet].SetStarOnStage(k, -1);
			}
			currentLevelStars = StagesParser.SetsInGame[StagesParser.currSetIndex].GetStarOnStage(k); 
			if(currentLevelStars == -1){

				GameObject.Find(prefix+k+"/HolderLevelBoard/LevelClose").SetActive(true);
				GameObject.Find(prefix+k+"/HolderLevelBoard/LevelsOpen").SetActive(false);

			}else{
				
				GameObject.Find(prefix+k+"/HolderLevelBoard/LevelClose").SetActive(false);
				GameObject.Find(prefix+k+"/HolderLevelBoard/LevelsOpen").SetActive(true);

				GameObject.Find(prefix+k+"/HolderLevelBoard/LevelsOpen/LevelsNumberTextUp").GetComponent<TextMesh>().text = (k+1).ToString();
				GameObject.Find(prefix+k+"/HolderLevelBoard/LevelsOpen/LevelsNumberTextDown").GetComponent<TextMesh>().text = (k+1).ToString();
								
				// Random start index for the leaf choice.
				setLeafs((int)Random.Range(0f, 4f), k);

				setStarsToLevelObj(k, currentLevelStars);
			}

		}

		statistika = GameObject.Find("HolderTotalBar/TotalBar/TotalBarText").GetComponent<TextMesh>();
		// The shown total is the CurrentStarsInStageNEW sum built above.
		statistika.text = (StagesParser.SetsInGame[StagesParser.currSetIndex].CurrentStarsInStageNEW)+"/"+(StagesParser.SetsInGame[StagesParser.currSetIndex].TotalStarsInStage);


		GameObject.Find("World").transform.Find("WorldNumber"+(StagesParser.currSetIndex+1)).gameObject.SetActive(true);
		GameObject.Find("World").transform.Find("WorldNumber"+(StagesParser.currSetIndex+1)).GetChild(0).gameObject.SetActive(true);


	}


	/// <summary>
	/// Hides three consecutive leaves modulo 4, leaving only arrayOfLeafs[(leafPos+3)%4] shown; for
	/// leafPos 2, leaves 2, 3 and 0 are hidden and 1 stays. arrayOfLeafs needs four entries whose
	/// names match child objects.
	/// </summary>
	void setLeafs(int leafPos, int levelIndex){
		
		GameObject.Find(prefix+levelIndex+"/HolderLevelBoard/LevelsOpen/"+arrayOfLeafs[leafPos].name).SetActive(false);
		GameObject.Find(prefix+levelIndex+"/HolderLevelBoard/LevelsOpen/"+arrayOfLeafs[(leafPos+1)%4].name).SetActive(false);
		GameObject.Find(prefix+levelIndex+"/HolderLevelBoard/LevelsOpen/"+arrayOfLeafs[(leafPos+2)%4].name).SetActive(false);
		
	}


	/// <summary>
	/// Shows the first numOfStars of the three star holders and hides the rest; -1 and any value
	/// outside 0 to 3 leave them as they are.
	/// </summary>
	void setStarsToLevelObj(int levelIndex, int numOfStars){

		switch(numOfStars){
		case -1:			

			break;

		case 0:
			//---zero
			GameObject.Find(prefix+levelIndex+"/HolderLevelBoard/LevelsOpen/HolderStar1").SetActive(false);
			GameObject.Find(prefix+levelIndex+"/HolderLevelBoard/LevelsOpen/HolderStar2").SetActive(false);
			GameObject.Find(prefix+levelIndex+"/HolderLevelBoard/LevelsOpen/HolderStar3").SetActive(false);

			break;

		case 1:
			//---1
			GameObject.Find(prefix+levelIndex+"/HolderLevelBoard/LevelsOpen/HolderStar1").SetActive(true);
			GameObject.Find(prefix+levelIndex+"/HolderLevelBoard/LevelsOpen/HolderStar2").SetActive(false);
			GameObject.Find(prefix+levelIndex+"/HolderLevelBoard/LevelsOpen/HolderStar3").SetActive(false);

			break;

		case 2:
			//---2
			GameObject.Find(prefix+levelIndex+"/HolderLevelBoard/LevelsOpen/HolderStar1").SetActive(true);
			GameObject.Find(prefix+levelIndex+"/HolderLevelBoard/LevelsOpen/HolderStar2").SetActive(true);
			GameObject.Find(prefix+levelIndex+"/HolderLevelBoard/LevelsOpen/HolderStar3").SetActive(false);

			break;

		case 3:
			//---3
			GameObject.Find(prefix+levelIndex+"/HolderLevelBoard/LevelsOpen/HolderStar1").SetActive(true);
			GameObject.Find(prefix+levelIndex+"/HolderLevelBoard/LevelsOpen/HolderStar2").SetActive(true);
			GameObject.Find(prefix+levelIndex+"/HolderLevelBoard/LevelsOpen/HolderStar3").SetActive(true);

			break;
		}
	}

	// Use this for initialization
	void Start () {

		// Runs only on every third nonzero value of numberGotKilled and only on device models
		// containing LT26; the counter is reset afterwards.
		if(StagesParser.numberGotKilled %3 == 0 && StagesParser.numberGotKilled != 0 && SystemInfo.deviceModel.Contains("LT26"))
		{
			try{
				using(AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
					using(AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity")){
						// Calls a Java method on the current Android activity; any exception is
						// caught and ignored, so Start carries on.
						currentActivity.Call("AdMobInterstitial");
					}
				}
			}catch(System.Exception){
			}
			StagesParser.numberGotKilled = 0;
		}

		ShopManager.RescaleShop();

		lifeManager = GameObject.Find("LifeManager").transform;
		lifeManager.localScale = Vector3.one*0.5f;
		lifeManager.SendMessage("ToggleExtension", true);
		// The LifeManager object is shrunk to half size, told to show its extension, and placed
		// under the back-button holder, with its y taken from CoinsBar.
		lifeManager.parent = GameObject.Find("HolderButtonBack").transform;
		lifeManager.localPosition = new Vector3(5.8f,GameObject.Find("CoinsBar").transform.localPosition.y,0);
		
		// A zero span makes xDistFactor infinite.
		xDist = maxXPos-minXPos; xDistFactor = 1/xDist;
		if(!swipeCtrl) { swipeCtrl=gameObject.AddComponent<SwipeLevels>(); }
		swipeCtrl.skipAutoSetup = true;
		swipeCtrl.clickEdgeToSwitch=false;
		swipeCtrl.SetMouseRect(new Rect(0,0,Screen.width,Screen.height));
		swipeCtrl.maxValue = obj.Length;
		// Starts on the page stored for this set, so returning to the screen keeps the last page.
		swipeCtrl.currentValue = StagesParser.currWorldGridIndex[StagesParser.currSetIndex];
		swipeCtrl.startValue=0;
		swipeCtrl.partWidth= Screen.width / swipeCtrl.maxValue;
		swipeCtrl.Setup();
		// Replaces the Inspector value on each Start; Update multiplies page spacing by it.
		swipeSmoothFactor =1.08f; 

		try{
			using(AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
				using(AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity")){
					currentActivity.Call("ShowAdMob");
				}
			}
		}catch (System.Exception) {

		}
	}

	void Update(){

		// The stored set index defaults to -1 when absent, so no animation runs until it is saved.
		int currSetIndex = PlayerPrefs.GetInt("setIndex",-1);

		if(StagesParser.animate > 0 && currSetIndex == StagesParser.currSetIndex){
			int prevStarsGained = PlayerPrefs.GetInt("currStars");
			int gainedStarsLevel = StagesParser.starsGained;
			// Setting animate to -1 makes this block run once per request.
			StagesParser.animate = -1;
			StagesParser.starsGained = gainedStarsLevel;

			// When this flag is set, the animation is skipped once and the flag is cleared.
			if(!StagesParser.nemojDaAnimirasZvezdice){
				if(gainedStarsLevel > 0){
					// Only stars above the previously saved count animate.
					animateNewStars(StagesParser.currSetIndex, StagesParser.currStageIndex, prevStarsGained,gainedStarsLevel);
				} 
				
			}else{
				StagesParser.nemojDaAnimirasZvezdice = false;
			}
		}
		// Horizontal alignment
		for (int i = 0; i < obj.Length; i++) {
			// x = minXPos + (i - smoothValue) * xDist * swipeSmoothFactor; with minXPos 0, xDist
			// 20, factor 1.08 and smoothValue 1, page 1 sits at 0 and page 0 at -21.6.
			obj[i].position = new Vector3(minXPos + i * (xDist*swipeSmoothFactor) - swipeCtrl.smoothValue * swipeSmoothFactor * xDist, 0, obj[i].position.z);
		}
	}


	/// <summary>
	/// Plays the animation and polls every two frames until it stops. It then moves the given
	/// star's Shine object to x -100 and, if asked, loads a scene by build index. The path uses the
	/// current prefix and StagesParser.currStageIndex.
	/// </summary>
	IEnumerator PlayAndWaitForAnimation(Animation animation, bool loadAnotherScene, int indexOfSceneToLoad, int starInd) {
		//Start animating
		animation.Play();
		
		//Wait until it is finished playing
		do {
			yield return null;  //Waits a frame
			yield return null;
		} while(animation.isPlaying);


		
		if(starInd == 1){

			GameObject.Find(prefix+StagesParser.currStageIndex+"/HolderLevelBoard/LevelsOpen/HolderStar1/HolderShine/Shine").transform.position = new Vector2(-100,0);

		}else if(starInd == 2){

			GameObject.Find(prefix+StagesParser.currStageIndex+"/HolderLevelBoard/LevelsOpen/HolderStar2/HolderShine/Shine").transform.position = new Vector2(-100,0);

		}else if(starInd == 3){

			GameObject.Find(prefix+StagesParser.currStageIndex+"/HolderLevelBoard/LevelsOpen/HolderStar3/HolderShine/Shine").transform.position = new Vector2(-100,0);

		}
		
		if(loadAnotherScene){
			Application.LoadLevel(indexOfSceneToLoad);
		}
	}
	
	void animateNewStars(int currWorld, int currLevel, int currStars, int starsGained){

		// With 1 star saved and 3 gained, stars 2 and 3 animate; no star animates when the gained
		// count does not exceed the saved count.
		for(int i = currStars+1; i <= starsGained; i++){

			animateOneStar(i);
		}

	}

	void animateOneStar(int starIndex){

		// Stage indexes 10 and above live under Grid2; this also changes prefix for later lookups.
		if(StagesParser.currStageIndex > 9){
			prefix = "Grid2/";
		}else{
			prefix = "Grid1/";
		}

		// Each case enables the star's shine renderer, plays its named animation and starts its
		// particle system; indexes other than 1 to 3 do nothing.
		switch(starIndex){
		case 1:
			//1
			GameObject.Find(prefix+StagesParser.currStageIndex+"/HolderLevelBoard/LevelsOpen/HolderStar1/HolderShine/Shine").renderer.enabled = true;
			
			GameObject.Find(prefix+StagesParser.currStageIndex+"/HolderLevelBoard/LevelsOpen/HolderStar1").animation.Play("Star1Animation");
			GameObject.Find(prefix+StagesParser.currStageIndex+"/HolderLevelBoard/LevelsOpen/HolderStar1/Stars1Partikli").particleSystem.Play();

			break;
		case 2:
			//2
			GameObject.Find(prefix+StagesParser.currStageIndex+"/HolderLevelBoard/LevelsOpen/HolderStar2/HolderShine/Shine").renderer.enabled = true;
			
			GameObject.Find(prefix+StagesParser.currStageIndex+"/HolderLevelBoard/LevelsOpen/HolderStar2").animation.Play("Star2Animation");
			GameObject.Find(prefix+StagesParser.currStageIndex+"/HolderLevelBoard/LevelsOpen/HolderStar2/Stars2Partikli").particleSystem.Play();

			break;
		case 3:
			//3
			GameObject.Find(prefix+StagesParser.currStageIndex+"/HolderLevelBoard/LevelsOpen/HolderStar3/HolderShine/Shine3").renderer.enabled = true;
			
			GameObject.Find(prefix+StagesParser.currStageIndex+"/HolderLevelBoard/LevelsOpen/HolderStar3").animation.Play("Star3Animation");

			GameObject.Find(prefix+StagesParser.currStageIndex+"/HolderLevelBoard/LevelsOpen/HolderStar3/Stars3Partikli").particleSystem.Play();


			break;
		}
	}


}
