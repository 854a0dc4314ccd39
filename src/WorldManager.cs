/*
 * Builds the world-selection screen. Awake marks each world set locked or unlocked by comparing
 * its star requirement with the player's star total, fills each board's labels and starts the
 * boards' intro animations. Start then pins the interface holders to the screen corners,
 * configures the swipe controller and may call into the Android activity for ads. Each frame,
 * Update spreads the boards along x from the controller's smoothed value. Awake writes the unlock
 * flags and last unlocked index into StagesParser, and holds SwipeControl.lockControls true while
 * board animations play.
 */
using UnityEngine;
using System.Collections;

public class WorldManager : MonoBehaviour {
	/// <summary>
	/// Boards in swipe order. In the PresaoKraj case initWorlds fills the array from scene objects
	/// named "0" to "9"; setObjs can also replace it.
	/// </summary>
	public Transform[] obj = new Transform[0];
	public SwipeControl swipeCtrl;
	private GameObject clickedOnObj;
	public float minXPos;
	public float maxXPos = 14;
	public float xDist;
	private float xDistFactor;
	private float rememberYPos;
	public float swipeSmoothFactor = 1;
	public GameObject worldPrefab;
	private int worldCounter;
	public Sprite[] arrayOfWorlds = new Sprite[0];
	
	private TextMesh txtTotalStatistics;
	private string totalCoins;
	private TextMesh lives1_1;
	private TextMesh lives1_2;
	private TextMesh lives2_1;
	private TextMesh lives2_2;
	private TextMesh livesTimer;
	
	/// <summary>
	/// Starts at the first set's requirement; initWorlds adds the requirement of each later set to
	/// it.
	/// </summary>
	private int starCounter = StagesParser.SetsInGame[0].StarRequirement;
	
	private Vector3 btnBackPos;
	private Vector3 totalBarPos;
	private int potrebneZvezdice;
	
	private Transform lifeManager;
	private Transform holderLife;
	
	void Awake()
	{
		initWorlds();
	}
	
	// Use this for initialization
	void Start () {
		// Runs only when the death count is a nonzero multiple of three, e.g. 3 or 6, and the
		// device model contains "LT26"; the count is then reset. Any exception from the Java call
		// is swallowed, so Start continues.
		if(StagesParser.numberGotKilled % 3 == 0 && StagesParser.numberGotKilled != 0 && SystemInfo.deviceModel.Contains("LT26"))
		{
			try {
			    using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			        using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
			            jo.Call("AdMobInterstitial");
			        }
			    }
			}
			catch{}
			
			
			
			StagesParser.numberGotKilled = 0;
		}
		
		ShopManager.RescaleShop();
		
		// Passes the stored page name and ID to FacebookManager before asking it to check likes.
		if (PlayerPrefs.HasKey ("otisaoDaLajkuje"))
		{
			FacebookManager.lokacijaProvere = "FreeCoins";
			
			FacebookManager.stranica = PlayerPrefs.GetString ("stranica");
			
			FacebookManager.IDstranice = PlayerPrefs.GetString ("IDstranice");
			
			GameObject.Find("FacebookManager").SendMessage ("CheckLikes");
		}
		
		
		// Converts a screen point one fifteenth of the width in from the left edge, at the top, to
		// world space; z is then forced to -1.
		btnBackPos = Camera.main.ScreenToWorldPoint(new Vector3(Vector3.zero.x + Screen.width/15, Screen.height,1));
		GameObject.Find("HolderButtonBack").transform.position = new Vector3(btnBackPos.x, btnBackPos.y, -1);
		
		lifeManager = GameObject.Find("LifeManager").transform;
		
		lifeManager.localScale = Vector3.one * 0.5f;
		
		lifeManager.SendMessage("ToggleExtension", true);
		
		lifeManager.parent = GameObject.Find("HolderButtonBack").transform;
		
		// LifeManager is reparented under the back-button holder and placed at CoinsBar's height.
		lifeManager.localPosition = new Vector3(5.8f, GameObject.Find("CoinsBar").transform.localPosition.y, 0f);
		
		// Start runs after Awake, so this stored total replaces the currentMoney value that
		// initWorlds wrote.
		GameObject.Find("TotalCoinsText_Main").GetComponent<TextMesh>().text = PlayerPrefs.GetInt("TotalMoney").ToString();
		
		totalBarPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height, 1));
		GameObject.Find("HolderTotalBar").transform.position = new Vector3(totalBarPos.x, totalBarPos.y, -1);
			
		// With the defaults, minXPos 0 and maxXPos 14 give xDist 14 and xDistFactor 1/14; after
		// the PresaoKraj branch, xDist is 63.
		xDist = maxXPos-minXPos;
		xDistFactor = 1/xDist;
		
		// setup controller
		if(!swipeCtrl) {
			swipeCtrl = gameObject.AddComponent<SwipeControl>();
		}
		swipeCtrl.skipAutoSetup = true;
		
		swipeCtrl.clickEdgeToSwitch = false;
		swipeCtrl.SetMouseRect(new Rect(0,0,Screen.width, Screen.height));
		// With 10 boards, maxValue is 9, each swipe part is a ninth of the screen width and
		// swipeSmoothFactor is 1/9.
		swipeCtrl.maxValue = obj.Length-1;
		swipeCtrl.currentValue = 0;
		swipeCtrl.startValue = StagesParser.currSetIndex;
		
		swipeCtrl.partWidth = Screen.width/swipeCtrl.maxValue;
		
		swipeCtrl.Setup();
		swipeSmoothFactor = 1/(float)swipeCtrl.maxValue;
		
		try {
		    using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
		        using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
		            jo.Call("ShowAdMob");
		        }
		    }
		}
		catch{}
	}
	
	/// <summary>
	/// Board roots are zero-based but background names are one-based: world 2 shows "WorldBg3".
	/// Exactly one of the background and the LockedWorld overlay stays active.
	/// </summary>
	void showHideWorldBgd(int worldInd, bool showWOrldBgd)
	{
		GameObject.Find(string.Empty + worldInd + "/HolderWorld/BoardWorld/HolderWorldsPictures/WorldBg" + (worldInd+1)).SetActive(showWOrldBgd);
		
		GameObject.Find(string.Empty + worldInd + "/HolderWorld/BoardWorld/HolderWorldsPictures/LockedWorld").SetActive(!showWOrldBgd);
	}
	
	void initWorlds()
	{
		
		if (PlayerPrefs.HasKey ("PresaoKraj")) {
						
			obj = new Transform[10];
			
			for (int i = 0; i < 10; i++) 
			{
				obj[i] = GameObject.Find (i.ToString ()).transform;
			}
			
			
			// Nine gaps of 7 units each span the ten boards.
			maxXPos = 9*7f;
			xDist = maxXPos-minXPos;
			xDistFactor = 1/xDist;
			
		}
		
		// World 0 is always unlocked; the others unlock when their requirement is at most
		// currentStarsNEW. For example, a requirement of 30 with 25 stars is locked. Because the
		// loop ascends, lastUnlockedWorldIndex ends as the highest unlocked index.
		for(int worldInd = 0; worldInd < StagesParser.totalSets; worldInd++)
		{
			if(worldInd > 0)
			{
				potrebneZvezdice = StagesParser.SetsInGame[worldInd].StarRequirement;
				if(potrebneZvezdice <= StagesParser.currentStarsNEW)
				{
					showHideWorldBgd(worldInd, true);
					
					GameObject.Find (string.Empty + worldInd + "/HolderWorld/WorldStarsText").GetComponent<TextMesh>().text = StagesParser.SetsInGame[worldInd].CurrentStarsInStageNEW + "/" + StagesParser.SetsInGame[worldInd].TotalStarsInStage;
					
					GameObject.Find (string.Empty + worldInd + "/HolderWorld/WorldLevelStar").renderer.enabled = true;
					
					
					StagesParser.unlockedWorlds[worldInd] = true;
					
					StagesParser.lastUnlockedWorldIndex = worldInd;
				}
				else
				{
					showHideWorldBgd(worldInd, false);
					
					GameObject.Find (string.Empty + worldInd + "/HolderWorld/WorldStarsText").GetComponent<TextMesh>().text = StagesParser.SetsInGame[worldInd].CurrentStarsInStageNEW + "/" + StagesParser.SetsInGame[worldInd].TotalStarsInStage;
					
					GameObject.Find (string.Empty + worldInd + "/HolderWorld/BoardWorld/HolderWorldsPictures/LockedWorld/RequiredStarsHolder/RequiredStarsText").GetComponent<TextMesh>().text = StagesParser.SetsInGame[worldInd].StarRequirement.ToString();
				
					// A locked world's star text and star icon are drawn at half alpha, and its
					// required star count is shown on the lock overlay.
					Color boja = GameObject.Find (string.Empty + worldInd + "/HolderWorld/WorldStarsText").GetComponent<TextMesh>().color;
					
					GameObject.Find (string.Empty + worldInd + "/HolderWorld/WorldStarsText").GetComponent<TextMesh>().color = new Color(boja.r, boja.g, boja.b, 0.5f);
					GameObject.Find (string.Empty + worldInd + "/HolderWorld/WorldLevelStar").GetComponent<SpriteRenderer>().color = new Color(1,1,1,0.5f);
	
					StagesParser.unlockedWorlds[worldInd] = false;
				}
				starCounter = starCounter + StagesParser.SetsInGame[worldInd].StarRequirement;
			}
			else
			{
				
				StagesParser.unlockedWorlds[worldInd] = true;
				
				showHideWorldBgd(worldInd, true);
				
				GameObject.Find (string.Empty + worldInd + "/HolderWorld/WorldStarsText").GetComponent<TextMesh>().text = StagesParser.SetsInGame[worldInd].CurrentStarsInStageNEW + "/" + StagesParser.SetsInGame[worldInd].TotalStarsInStage;
				
				GameObject.Find (string.Empty + worldInd + "/HolderWorld/WorldLevelStar").renderer.enabled = true;
			}
			
			// Each board plays ShowWorldBox and gets its own coroutine that holds controls locked
			// until that board's animation stops.
			obj[worldInd].GetChild(0).animation.Play ("ShowWorldBox");
			
			StartCoroutine(checkForLock(worldInd));
		}

		for(int worldInd = 0; worldInd < StagesParser.totalSets; worldInd++)
		{
			// Catches a world that is unlocked but has no stars, with its first stage unplayed. It
			// waits on the current set's board animation, then plays NewWorld on that world's
			// board.
			if(StagesParser.SetsInGame[worldInd].CurrentStarsInStageNEW == 0 && StagesParser.SetsInGame[worldInd].starsPerStage[0] == 0 && StagesParser.unlockedWorlds[worldInd])
			{
				Animation animation = obj[StagesParser.currSetIndex].GetChild(0).animation;
			
 				StartCoroutine(PlayAndWaitForAnimation(animation, worldInd, "NewWorld", false, -1));
			}
			
			
		}

		
		txtTotalStatistics = GameObject.Find ("HolderTotalBar/TotalBar/TotalBarText").GetComponent<TextMesh>();
		
		txtTotalStatistics.text = (StagesParser.currentStarsNEW + "/" + StagesParser.totalStars);

		
		GameObject.Find("TotalCoinsText_Main").GetComponent<TextMesh>().text = StagesParser.currentMoney.ToString();
	}
	
	
	//For blocking controls
	IEnumerator checkForLock(int index)
	{
		// The do-while sets the lock for at least one frame. The flag is static and shared, so
		// another coroutine that is still running sets it true again on its next frame.
		do
		{
			SwipeControl.lockControls = true;
			
			yield return null;
		}
		while(obj[index].GetChild(0).animation.isPlaying);
			
		SwipeControl.lockControls = false;
	}
	
	IEnumerator PlayAndWaitForAnimation(Animation animation, int objIndex, string animationToPlay, bool loadAnotherScene, int indexOfSceneToLoad)
	{
		// Yields two frames per check, so the follow-up animation starts at least two frames after
		// the call.
		do
		{
			yield return null;
			yield return null;
		}
		while(animation.isPlaying);
		
		if(loadAnotherScene)
			Application.LoadLevel(indexOfSceneToLoad);
		else
			obj[objIndex].GetChild(0).animation.Play(animationToPlay);
	}
	
	
	/// <summary>
	/// Keeps each board's RGB and sets its alpha to 0.2.
	/// </summary>
	public void setObjs(Transform[] trans)
	{
		obj = trans;
		
		for(int i = 0; i<obj.Length; i++)
		{
			obj[i].renderer.material.color = new Color(obj[i].renderer.material.color.r, obj[i].renderer.material.color.g, obj[i].renderer.material.color.b, 0.2f);	
		}
		
		
	}
	
	
	// Update is called once per frame
	void Update () {
		// This gives x = minXPos + (i - smoothValue) * xDist * swipeSmoothFactor. With minXPos 0,
		// xDist 63 and factor 1/9, boards sit 7 apart; a smoothValue of 2 puts board 2 at x 0 and
		// board 3 at x 7.
		for(int i=0;i<obj.Length;i++) {
			obj[i].position = new Vector3(minXPos+( i * (xDist*swipeSmoothFactor) ) - swipeCtrl.smoothValue*swipeSmoothFactor*xDist, obj[i].position.y, obj[i].position.z);
		}
	}
}

namespace NativeDialogModes {
	/// <summary>
	/// The explicit values 0 and 1 fix each mode's integer.
	/// </summary>
	public enum eModes {
		WEBVIEW_DIALOG_MODE = 0,
		FAST_APP_SWITCH_SHARE_DIALOG    = 1,
	}
}
