/*
 * Checks what the game sends to the game service, ads, notifications and analytics as a run is
 * played: sign-in, leaderboard scores, achievements, scheduled notifications, analytics events,
 * interstitials and rewarded videos. Tests read back each service's recorded state, such as
 * leaderboard scores, UnlockedAchievements, Scheduled and UnityAnalytics.Events. Die ends a run by
 * calling PlayerHasDied directly, then waits 0.1 seconds for the death to be handled. Tests that
 * restart the game reuse one temp prefs file and delete it at the end.
 */
using System;
using System.Collections.Generic;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using Xunit;

/// <summary>
/// The game service, ads, notifications and analytics around the run.
/// </summary>
public class ServiceTests {
	static void Die(PlaySession s) {
		UnityEngine.Object.FindObjectOfType<GameController>().PlayerHasDied();
		s.Wait(0.1f);
	}

	[Fact]
	public void ANewTopScoreReachesTheLeaderboardAndSignInIsKeptForTheNextStart() {
		string prefs = Game.TempFile();
		// The score file is seeded with a single entry of 90.
		string scores = Game.TempFile("90 Alice");
		PlaySession s = Game.Start(prefs: prefs, scores: scores);
		s.Wait(2.7f);
		s.Click("SettingsButton");
		s.Click("SignInButton");
		s.Wait(0.1f);
		s.Click("SettingsBackButton");
		Game.Clear(0, 1, 2);
		s.Tap();
		s.Wait(0.3f);
		// Two hops on cleared rows score 2, which the death posts as the player's score.
		s.Tap();
		s.Wait(0.3f);
		Die(s);
		GooglePlayManager.instance.LoadPlayerCenteredScores("Top Hop Score", GPBoardTimeSpan.ALL_TIME, GPCollectionType.FRIENDS, 5);
		GPScore mine = GooglePlayManager.instance.GetLeaderBoard("Top Hop Score").GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.FRIENDS);
		Assert.Equal(2, mine.score);

		Game.Start(prefs: prefs, scores: scores).Wait(0.2f);
		// The second start on the same prefs is already signed in, without a click.
		Assert.True(GameServiceManager.Instance.IsConnected());
		Assert.Equal(90, GameServiceManager.Instance.ScoresAtIndex(90)[0].score);
		System.IO.File.Delete(prefs);
		System.IO.File.Delete(scores);
	}

	[Fact]
	public void AnAchievementUnlockedSignedOutIsUploadedAtSignIn() {
		PlaySession s = Game.Start();
		s.Wait(2.7f);
		GameServiceManager.Instance.UnlockAchievement(AchievementType.TWOFER);
		// While signed out, the achievement is stored as 1 and nothing is uploaded.
		Assert.Equal(1, PlayerPrefs.GetInt("twoferAchievement"));
		Assert.Empty(UM_GameServiceManager.instance.UnlockedAchievements);
		s.Click("SettingsButton");
		s.Click("SignInButton");
		s.Wait(0.1f);
		Assert.Contains("twoferAchievement", UM_GameServiceManager.instance.UnlockedAchievements);
		// Signing in uploads the achievement and marks it as 2.
		Assert.Equal(2, PlayerPrefs.GetInt("twoferAchievement"));
		s.Click("AchievementsButton");
		Assert.Equal(1, UM_GameServiceManager.instance.AchievementsUIShownCount);
		s.Click("SignOutButton");
		Assert.False(GameServiceManager.Instance.IsConnected());
		Game.NoErrors();
	}

	[Fact]
	public void LootBoxNotificationsAreScheduledOnTheFirstStartOnly() {
		string prefs = Game.TempFile();
		Game.Start(prefs: prefs).Wait(0.1f);
		Assert.Equal(2, AndroidNotificationManager.instance.Scheduled.Count);
		// The first start schedules two notifications, the first of them at 240.
		Assert.Equal(240, AndroidNotificationManager.instance.Scheduled[0].Time);
		Game.Start(prefs: prefs).Wait(0.1f);
		Assert.Empty(AndroidNotificationManager.instance.Scheduled);
		System.IO.File.Delete(prefs);
	}

	[Fact]
	public void ARunReportsItsStartAndDeathAndTheDeathShowsAnInterstitial() {
		PlaySession s = Game.Start();
		int shown = 0;
		Chartboost.didDisplayInterstitial += location => shown++;
		s.Wait(1.1f);
		Game.Clear(0, 1);
		s.Tap();
		s.Wait(0.3f);
		Die(s);
		List<string> events = UnityAnalytics.Events.ConvertAll(e => e.Key);
		Assert.Equal(new[] { "newRun", "death" }, events);
		// One hop gives the death event a score of 1.
		Assert.Equal(1, UnityAnalytics.Events[1].Value["score"]);
		Assert.Equal(1, shown);
		s.Click("CharactersButton");
		s.Click("CharacterBackButton");
		Assert.Equal(MenuType.DEATH, GameController.curMenuType);
		// Visiting the characters menu and coming back to the death menu shows no second
		// interstitial.
		Assert.Equal(1, shown);
		Game.NoErrors();
	}

	[Fact]
	public void AdsAreAvailableOnTheFirstRunThenOnlyAfterTheirInterval() {
		PlaySession s = Game.Start();
		s.Wait(2.7f);
		AdsManager ads = UnityEngine.Object.FindObjectOfType<AdsManager>();
		s.Click("CoinsButton");
		Assert.True(ads.IsAdAvailable());
		s.Click("VideoButton");
		Assert.Equal(50, GameData.GetNumCoins());
		s.Wait(119f);
		// After a video, ads are unavailable at 119 seconds and available again by 121.
		Assert.False(ads.IsAdAvailable());
		s.Wait(2f);
		Assert.True(ads.IsAdAvailable());
		s.Click("CoinsBackButton");
		s.Click("CoinsButton");
		Assert.NotNull(Game.Active("VideoButton"));
	}
}
