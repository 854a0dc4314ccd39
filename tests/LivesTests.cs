/*
 * Checks the life timer in LifeManager, which starts at 19:59 after boot and adds a life every
 * 1200 seconds up to 10, then shows FULL. Time passed in a pause is credited the same way. A last
 * test checks that the monkey leaves the liana in under 0.7 seconds.
 */
using UnityEngine;
using Xunit;

public class LivesTests : GameTest {
	[Fact]
	public void ALifeComesEveryTwentyMinutesUpToTen() {
		Program.Boot();
		Assert.Equal("19:59", LifeManager.LivesTimer);
		Program.Run("wait 1");
		Assert.Equal("19:58", LifeManager.LivesTimer);
		// 1 + 1199 = 1200 seconds, one full period.
		Program.Run("wait 1199");
		Assert.Equal(1, LifeManager.currentLives);
		LifeManager.currentLives = 9;
		// 2500 seconds would add two lives, but the count stops at 10.
		Program.Run("wait 2500");
		Assert.Equal(10, LifeManager.currentLives);
		Assert.Equal("FULL", LifeManager.LivesTimer);
	}

	[Fact]
	public void APauseCreditsItsTime() {
		Program.Boot();
		LifeManager.currentLives = 3;
		// 2830 = 2 × 1200 + 430, so two lives and 770 seconds left, about 12:50.
		Program.Run("pause 2830");
		Assert.Equal(5, LifeManager.currentLives);
		Assert.Contains(LifeManager.LivesTimer, new[] { "12:48", "12:49", "12:50" });
		// Longer than the timer's minutes: a life, and the timer goes round.
		Program.Run("pause 900");
		// 900 is more than the 770 left, so one life, then 130 seconds into the next period,
		// 17:50.
		Assert.Equal(6, LifeManager.currentLives);
		Assert.StartsWith("17:", LifeManager.LivesTimer);
		LifeManager.currentLives = 9;
		Program.Run("pause 2280");
		Assert.Equal(10, LifeManager.currentLives);
	}

	[Fact]
	public void TheMonkeyLetsGoOfTheLiana() {
		Program.Boot();
		Program.Run("liana");
		Program.Run("wait 0.5");
		Assert.NotNull(GameObject.Find("Liana/Monkey"));
		Program.Run("wait 0.2");
		Assert.Null(GameObject.Find("Monkey").transform.parent);
	}
}
