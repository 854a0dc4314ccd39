/*
 * Checks the world map: per-world star texts, locks and their required stars, the total and coin
 * texts, and the Facebook prefs read at boot. It also covers tapping and dragging to centre or
 * open a world, saving money on back, setObjs fading, and the ad calls made by this screen and the
 * level screen.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Screen points: at rest world 1 stands at x 892, a centred world at 640, the back button at 85, 700.
public class WorldMapTests : GameTest {
	[Fact]
	public void EachWorldIsOpenOrLockedByTheStarTotal() {
		// 8 × 3 + 1 = 25 stars, enough to open world 1 but not worlds 2 to 4.
		SaveLevels(0, 3, 3, 3, 3, 3, 3, 3, 3, 1);
		PlayerPrefs.SetInt("TotalMoney", 340);
		PlayerPrefs.SetInt("otisaoDaLajkuje", 1);
		PlayerPrefs.SetString("stranica", "page");
		Program.Boot();
		Assert.Equal("25/30", Text("0/HolderWorld/WorldStarsText"));
		Assert.Equal("0/30", Text("1/HolderWorld/WorldStarsText"));
		Assert.NotNull(GameObject.Find("1/HolderWorld/BoardWorld/HolderWorldsPictures/WorldBg2"));
		Assert.Equal(new[] { "44", "69", "96" }, new[] { 2, 3, 4 }.Select(i => Text(i + "/HolderWorld/BoardWorld/HolderWorldsPictures/LockedWorld/RequiredStarsHolder/RequiredStarsText")));
		Assert.Equal("25/150", Text("HolderTotalBar/TotalBar/TotalBarText"));
		Assert.Equal("340", Text("TotalCoinsText_Main"));
		Assert.Equal("page", FacebookManager.stranica);
		// Boot deletes this key after reading it.
		Assert.False(PlayerPrefs.HasKey("otisaoDaLajkuje"));
	}

	[Theory]
	[InlineData(21, "sound: Button_OpenWorld", 1, 4)]
	[InlineData(20, "sound: Button_LockedLevel_Click", 0, 3)]
	public void AFirstTapCentresAWorldAndASecondOpensIt(int stars, string sound, int setIndex, int scene) {
		// 21 stars open world 1 and 20 do not, so only the first case opens it.
		SaveLevels(0, Enumerable.Repeat(3, stars / 3).Append(stars % 3).ToArray());
		Program.Boot();
		// The wait lets the map settle at its rest positions.
		Program.Run("wait 1");
		Program.Run("tap 892 360");
		Program.Run("wait 1");
		// The first tap only slides world 1 to the centre and plays no sound.
		Assert.Equal(0, GameObject.Find("1").transform.position.x, 1);
		Assert.DoesNotContain("sound:", output.ToString());
		Program.Run("tap 640 360");
		Assert.Contains(sound, output.ToString());
		Assert.Equal(setIndex, StagesParser.currSetIndex);
		// Scene 3 is still loaded right after the tap; two seconds later an open world has moved
		// on to scene 4, while a locked one stays on 3.
		Assert.Equal(3, Application.loadedLevel);
		Program.Run("wait 2");
		Assert.Equal(scene, Application.loadedLevel);
	}

	[Theory]
	[InlineData("drag 800 360 500 360", "1")]
	[InlineData("drag 600 360 570 360", "0")]
	public void OnlyALongDragSnapsToAnotherWorld(string drag, string centred) {
		Program.Boot();
		Program.Run("wait 1");
		Program.Run(drag);
		Program.Run("wait 1");
		Assert.Equal(0, GameObject.Find(centred).transform.position.x, 1);
	}

	[Theory]
	[InlineData("tap 85 700")]
	[InlineData("back")]
	public void BackSavesTheMoneyAndLoadsTheMenu(string command) {
		Program.Boot();
		// The money is set only in memory, so the saved value must come from the back handling.
		StagesParser.currentMoney = 90;
		Program.Run(command);
		Assert.Equal(90, PlayerPrefs.GetInt("TotalMoney"));
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void SetObjsDimsEachObjectKeepingItsColour() {
		Program.Boot();
		Transform[] boards = { new GameObject("a").transform, new GameObject("b").transform };
		foreach (Transform board in boards)
			board.gameObject.AddComponent<SpriteRenderer>().material.color = new Color(0.5f, 0.4f, 0.3f, 1);
		GameObject.Find("WorldManager").GetComponent<WorldManager>().setObjs(boards);
		// Only alpha changes, to 0.2; red, green and blue are kept.
		Assert.All(boards, board => Assert.Equal(new Color(0.5f, 0.4f, 0.3f, 0.2f), board.renderer.material.color));
	}

	[Theory]
	[InlineData(3, "LT26i", true)]
	[InlineData(2, "LT26i", false)]
	[InlineData(3, "Pixel", false)]
	public void BothScreensAskForAdsAndEveryThirdDeathForAnInterstitial(int deaths, string model, bool interstitial) {
		SystemInfo.deviceModel = model;
		StagesParser.numberGotKilled = deaths;
		Program.Boot();
		Assert.Equal(interstitial ? 0 : deaths, StagesParser.numberGotKilled);
		// Restored because boot may have cleared it, so the level screen gets the same input.
		StagesParser.numberGotKilled = deaths;
		Program.Run("back");
		Program.Run("load 4");
		Program.Run("wait 0.1");
		Assert.Equal(interstitial ? 0 : deaths, StagesParser.numberGotKilled);
		// Each of the two screens asks for a banner once.
		Assert.Equal(2, Regex.Matches(output.ToString(), "android: ShowAdMob").Count);
		Assert.Equal(interstitial ? 2 : 0, Regex.Matches(output.ToString(), "android: AdMobInterstitial").Count);
	}
}
