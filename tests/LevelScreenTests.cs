/*
 * Checks the level board of one world, reached by booting, going back and loading scene 4 with
 * stars already saved. It checks which levels are open and which are closed, their numbers, leaves
 * and stars, and the total bar. It also checks the particle and shine animation for stars just
 * won, which is driven by static fields set before boot and which plays only once.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelScreenTests : GameTest {
	/// <summary>
	/// The {0} slot is the level's index on the grid; Shown passes a second argument for any {1}
	/// slot in the rest of the path.
	/// </summary>
	const string board = "Grid1/{0}/HolderLevelBoard/";

	static bool Shown(string path, params object[] args) => GameObject.Find(string.Format(path, args)) != null;

	[Fact]
	public void EachLevelIsOpenWithItsStarsOrClosed() {
		// Levels 1 to 3 get 3, 1 and 0 stars, so indices 0 to 2 are open even with no stars,
		// indices 3 to 9 are closed, and the total is 3 + 1 + 0 = 4 of 30.
		SaveLevels(0, 3, 1, 0);
		Program.Boot();
		Program.Run("back");
		Program.Run("load 4");
		for (int k = 0; k < 3; k++) {
			Assert.Equal((k + 1).ToString(), Text(string.Format(board + "LevelsOpen/LevelsNumberTextUp", k)));
			// Each open level shows exactly one of its four leaf variants.
			Assert.Equal(1, Enumerable.Range(1, 4).Count(leaf => Shown(board + "LevelsOpen/Leaf{1}", k, leaf)));
		}
		Assert.Equal(new[] { 3, 1, 0 }, Enumerable.Range(0, 3).Select(k => Enumerable.Range(1, 3).Count(star => Shown(board + "LevelsOpen/HolderStar{1}", k, star))));
		Assert.All(Enumerable.Range(3, 7), k => Assert.True(Shown(board + "LevelClose", k) && !Shown(board + "LevelsOpen", k)));
		Assert.Equal("4/30", Text("HolderTotalBar/TotalBar/TotalBarText"));
		Assert.True(Shown("World/WorldNumber1/Number"));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void OnlyTheNewStarsAnimateAndOnlyOnce(bool skip) {
		// The second level (index 1) had 1 star and now gains 3, so only stars 2 and 3 are new.
		SaveLevels(0, 3, 3);
		PlayerPrefs.SetInt("setIndex", 0);
		PlayerPrefs.SetInt("currStars", 1);
		StagesParser.currStageIndex = 1;
		StagesParser.starsGained = 3;
		StagesParser.animate = 1;
		StagesParser.nemojDaAnimirasZvezdice = skip;
		Program.Boot();
		Program.Run("back");
		Program.Run("load 4");
		Program.Run("wait 0.1");
		bool[] Playing() => Enumerable.Range(1, 3).Select(star => GameObject.Find(string.Format(board + "LevelsOpen/HolderStar{1}/Stars{1}Partikli", 1, star)).particleSystem.isPlaying).ToArray();
		Assert.Equal(new[] { false, !skip, !skip }, Playing());
		Assert.Equal(!skip, GameObject.Find(string.Format(board + "LevelsOpen/HolderStar2/HolderShine/Shine", 1)).renderer.enabled);
		// The skip flag is cleared in both cases, so it affects a single showing.
		Assert.False(StagesParser.nemojDaAnimirasZvezdice);

		// Reloading the screen must not replay the stars.
		Program.Run("back");
		Program.Run("load 4");
		Program.Run("wait 0.1");
		Assert.Equal(new[] { false, false, false }, Playing());
	}
}
