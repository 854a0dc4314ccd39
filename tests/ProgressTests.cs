/*
 * Checks what boot builds from PlayerPrefs. Each level key "LevelN" holds "N#stars#0", and the
 * stars are summed per world of ten levels. The add-on key raises the worlds from 5 to 10.
 * AWholeNewWorld switches scenes and seeds the added worlds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ProgressTests : GameTest {
	[Fact]
	public void FirstLaunchSeedsMoneyAndTheFirstLevel() {
		Program.Boot();
		Assert.True(PlayerPrefs.HasKey("TotalMoney"));
		Assert.Equal("1#0#0", PlayerPrefs.GetString("Level1"));
	}

	[Fact]
	public void SavedLevelsGiveEachWorldsStars() {
		PlayerPrefs.SetString("Level1", "1#3#0");
		PlayerPrefs.SetString("Level2", "2#2#0");
		PlayerPrefs.SetString("Level11", "11#1#0");
		Program.Boot();
		// 3 + 2 from levels 1 and 2; Level11 is the first level of world 1.
		Assert.Equal(5, StagesParser.SetsInGame[0].CurrentStarsInStageNEW);
		Assert.Equal(1, StagesParser.SetsInGame[1].CurrentStarsInStageNEW);
		Assert.Equal(6, StagesParser.currentStarsNEW);
		// Index 2 is Level3, which has no saved key.
		Assert.Equal(-1, StagesParser.SetsInGame[0].GetStarOnStage(2));
		// 5 worlds × 10 levels × 3 stars.
		Assert.Equal(150, StagesParser.totalStars);
	}

	[Fact]
	public void TheAddOnKeyMakesTenWorlds() {
		PlayerPrefs.SetInt("PresaoKraj", 1);
		Program.Boot();
		Assert.Equal(300, StagesParser.totalStars);
		Assert.Equal("0/300", Text("HolderTotalBar/TotalBar/TotalBarText"));
		Assert.Equal("221", Text("9/HolderWorld/BoardWorld/HolderWorldsPictures/LockedWorld/RequiredStarsHolder/RequiredStarsText"));
	}

	[Theory]
	[InlineData(140, true)]
	[InlineData(120, false)]
	public void TheAddOnOpensNewWorldsByTheStarTotal(int stars, bool worldSixOpens) {
		// For 140 this saves 46 levels with 3 stars and one with 2; for 120 it saves 40 with 3 and
		// one with 0.
		SaveLevels(0, Enumerable.Repeat(3, stars / 3).Append(stars % 3).ToArray());
		Program.Boot();
		Program.Run("back");
		StagesParser.AWholeNewWorld();
		// The scene load takes effect only after a frame has run.
		Engine.Frame();
		Assert.Equal(3, Application.loadedLevel);
		// World 5's first level is always seeded, while world 6's is seeded only when 140 stars
		// are reached, not at 120.
		Assert.Equal("51#0#0", PlayerPrefs.GetString("Level51"));
		Assert.Equal(worldSixOpens, PlayerPrefs.HasKey("Level61"));
		Assert.Equal(worldSixOpens, StagesParser.unlockedWorlds[6]);
		Assert.NotNull(GameObject.Find("9/HolderWorld"));

		// A second call goes back to scene 1.
		StagesParser.AWholeNewWorld();
		Engine.Frame();
		Assert.Equal(1, Application.loadedLevel);
	}
}
