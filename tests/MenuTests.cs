/*
 * Drives the main menu through scripted runs of Play. Each test builds a fresh launch with statics
 * reset and a preferences file, and can pass a setup action that runs before the host starts. It
 * then feeds lines such as "wait", "tap", "key", "signin" and "ad", and checks shown objects,
 * sprite names, texts, preferences, and the recorded leaderboard, analytics, store and quit calls.
 * Anything the menu reads at start must be seeded in that setup action, because it runs before the
 * host exists. Passing an earlier run's prefs path starts a second launch on the saved settings.
 */
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;
using static Play;

public class MenuTests {

	[Fact]
	public void MenuStart_FirstLaunchSignsInFetchesCountsAndAlternatesTheBest () {
		// The seed runs before the host starts, so at launch the menu finds a saved 700, an audio
		// level of 0, and board scores of 1500 for the player and 9000 for a rival.
		var p = new Play (() => {
			PlayerPrefs.SetInt ("xxUdSd45ww", 700);
			PlayerPrefs.SetInt ("AudioLevel", 0);
			PlayGamesPlatform.board ["player"] = 1500;
			PlayGamesPlatform.board ["rival"] = 9000;
		});
		// Before sign-in completes, the local 700 shows as the personal best, the status shows
		// Authenticating and New game stays hidden.
		Assert.Equal ("YOUR PERSONAL BEST SCORE:\n700", Text ("BestScoreDisplay"));
		Assert.Equal ("Authenticating", Sprite ("NetworkStatusObj"));
		Assert.False (Shown ("NewGame"));
		// After 1.1 s sign-in has succeeded, and the board's 1500 replaces the local 700 as the
		// best.
		p.Do ("wait 1.1");
		Assert.Equal ("Connected", Sprite ("NetworkStatusObj"));
		Assert.Equal ("YOUR BEST SCORE:\n1500", Text ("BestScoreDisplay"));
		p.Do ("wait 1");
		Assert.False (Shown ("NetworkStatusObj"));
		Assert.True (Shown ("NewGame") && Shown ("LogoutSmall"));
		// The launch counter reached 1 on this first launch, and the saved audio level of 0
		// silenced the listener.
		Assert.Equal (1, PlayerPrefs.GetInt ("LaunchCounterUpgraded"));
		Assert.Equal (0f, AudioListener.volume);
		// The best-score text alternates with the global leader every 8 s once the best passes 1000.
		p.Do ("wait 15");
		Assert.Equal ("GLOBAL LEADER:\n9000", Text ("BestScoreDisplay"));
		p.Do ("wait 8");
		Assert.Equal ("YOUR BEST SCORE:\n1500", Text ("BestScoreDisplay"));
		// A later visit skips the sign-in and the count.
		Application.LoadLevel (0);
		// After 0.1 s on the reloaded scene the menu is already up with no status object, and the
		// counter stays at 1.
		p.Do ("wait 0.1");
		Assert.True (Shown ("NewGame"));
		Assert.False (Shown ("NetworkStatusObj"));
		Assert.Equal (1, PlayerPrefs.GetInt ("LaunchCounterUpgraded"));
		// A player with no score on the board yet: the local best is reported and shown.
		new Play ().Do ("wait 3");
		Assert.Equal ("YOUR BEST SCORE:\n0", Text ("BestScoreDisplay"));
		Assert.Equal (0, PlayGamesPlatform.board ["player"]);
	}

	[Fact]
	public void SignInFailures_ShowNoConnectionAndGiveTheMenuBack () {
		// Sign-in fails from the start, so after 1.1 s the status shows NoConnection in place of
		// Connected.
		var p = new Play (() => PlayGamesPlatform.noConnection = true).Do ("wait 1.1");
		Assert.Equal ("NoConnection", Sprite ("NetworkStatusObj"));
		p.Do ("wait 1");
		Assert.True (Shown ("LoginSmall") && Shown ("NewGame"));
		Assert.False (Shown ("NetworkStatusObj"));
		// A leaderboard tap while signed out tries to sign in first: New game's collider is off
		// during the attempt and back after 1.1 s, and the board is never opened because the
		// attempt fails.
		p.Do ("tap Leaderboard");
		Assert.False (Obj ("NewGame").GetComponent<Collider2D> ().enabled);
		p.Do ("wait 1.1");
		Assert.True (Obj ("NewGame").GetComponent<Collider2D> ().enabled);
		Assert.Equal (0, PlayGamesPlatform.boardShown);
		// While noConnection holds, the small login fails the same way and leaves the signed-out
		// menu.
		p.Do ("tap LoginSmall", "wait 1.1");
		Assert.True (Shown ("LoginSmall") && Shown ("NewGame"));
		Assert.False (Social.localUser.authenticated || Shown ("LogoutSmall"));
	}

	[Fact]
	public void Login_SignsInFromThePrompt_OrLaterDeclines () {
		// With sign-in failing, declining the tutorial prompt leads to the login prompt instead of
		// the tutorial.
		var p = new Play (() => PlayGamesPlatform.noConnection = true).Do ("tap TutNo");
		Assert.True (Shown ("LoginFrame") && Shown ("LoginButton") && Shown ("LoginLater"));
		Assert.False (Shown ("TutGFX") || Shown ("TutYes") || Shown ("TutNo"));
		// Choosing later hides the prompt within 0.3 s and clears firstLogin.
		p.Do ("tap LoginLater", "wait 0.3");
		Assert.False (Shown ("LoginFrame") || Shown ("LoginButton") || UniversalVariables.firstLogin);
		Assert.True (Shown ("LoginSmall") && Shown ("NewGame"));
		// After "signin ok" the small login authenticates at once, and New game stays hidden until
		// the 1.1 s transition ends.
		p.Do ("wait 3", "signin ok", "tap LoginSmall");
		Assert.True (Social.localUser.authenticated);
		Assert.False (Shown ("NewGame"));
		p.Do ("wait 1.1");
		Assert.True (Shown ("NewGame") && Shown ("LogoutSmall"));
		Assert.False (Shown ("LoginSmall"));
		Assert.Equal ("YOUR BEST SCORE:\n0", Text ("BestScoreDisplay"));
	}

	[Fact]
	public void Leaderboard_SignsInFirstWhenNeeded_ThenOpens () {
		var p = new Play (() => {
			PlayGamesPlatform.noConnection = true;
			PlayGamesPlatform.board ["rival"] = 9000;
		}).Do ("wait 3", "signin ok", "tap Leaderboard");
		Assert.False (Obj ("NewGame").GetComponent<Collider2D> ().enabled);
		Assert.Equal ("Connected", Sprite ("NetworkStatusObj"));
		Assert.Equal (0, PlayGamesPlatform.boardShown);
		// After 1.1 s the collider is back, the board has been opened once, and the rival's 9000
		// is stored as the global best.
		p.Do ("wait 1.1");
		Assert.True (Obj ("NewGame").GetComponent<Collider2D> ().enabled);
		Assert.Equal (1, PlayGamesPlatform.boardShown);
		Assert.True (Shown ("LogoutSmall"));
		Assert.Equal ("YOUR BEST SCORE:\n0", Text ("BestScoreDisplay"));
		Assert.Equal (9000, UniversalVariables.globalBestScore);
		// Once signed in, both taps open the board at once, taking the count from 1 to 3.
		p.Do ("tap Leaderboard", "tap PlayController");
		Assert.Equal (3, PlayGamesPlatform.boardShown);
	}

	[Fact]
	public void BestScoreSync_KeepsTheHigherOfBoardAndLocal () {
		// The board's 2000 beats the empty local best, so it becomes the user's best.
		var p = new Play (() => PlayGamesPlatform.board ["player"] = 2000).Do ("wait 3");
		Assert.Equal (2000, UniversalVariables.usersBestScore);
		// The local best is raised to 5000, above the board's 2000; signing out and back in posts
		// 5000 to the board and shows it.
		UniversalVariables.usersBestScore = 5000;
		p.Do ("tap LogoutSmall", "wait 1.1", "tap LoginSmall");
		Assert.Equal (5000, PlayGamesPlatform.board ["player"]);
		Assert.Equal ("YOUR BEST SCORE:\n5000", Text ("BestScoreDisplay"));
	}

	[Fact]
	public void SignOut_BringsBackThePersonalBestAndTheSmallLogin () {
		// Signing out deletes the cZVX01ssRD key and at once shows the local 700 again; after 1.1
		// s login replaces logout and Achievements.
		var p = new Play (() => PlayerPrefs.SetInt ("xxUdSd45ww", 700)).Do ("wait 3", "tap LogoutSmall");
		Assert.False (Social.localUser.authenticated);
		Assert.False (PlayerPrefs.HasKey ("cZVX01ssRD"));
		Assert.Equal ("YOUR PERSONAL BEST SCORE:\n700", Text ("BestScoreDisplay"));
		p.Do ("wait 1.1");
		Assert.True (Shown ("LoginSmall"));
		Assert.False (Shown ("LogoutSmall") || Shown ("Achievements"));
	}

	[Fact]
	public void Sound_TogglesIsSavedAndRestored_ASecondTapTooSoonIsIgnored () {
		// The second tap comes before 0.3 s has passed and is ignored, so sound stays off.
		var p = new Play ().Do ("wait 3", "tap Sound", "tap Sound");
		Assert.Equal (0f, AudioListener.volume);
		Assert.Equal ("off", Sprite ("Sound"));
		// After each 0.3 s gap a tap toggles: on, then off again.
		p.Do ("wait 0.3", "tap Sound");
		Assert.Equal (1f, AudioListener.volume);
		p.Do ("wait 0.3", "tap Sound");
		// A second launch on the same prefs file restores the silence; one more tap turns sound on
		// and saves AudioLevel 1.
		var again = new Play (prefs: p.prefs).Do ("wait 3");
		Assert.Equal (0f, AudioListener.volume);
		Assert.Equal ("off", Sprite ("Sound"));
		again.Do ("tap Sound");
		Assert.Equal (1f, AudioListener.volume);
		Assert.Equal (1, PlayerPrefs.GetInt ("AudioLevel"));
	}

	[Fact]
	public void HowToPlay_StepsThroughAndBack_CloseEscapeAndThePromptToo () {
		// After 0.2 s HowToPlay has opened the tutorial and hidden New game and Shot.
		var p = new Play ().Do ("wait 3", "tap HowToPlay", "wait 0.2");
		Assert.True (Shown ("Tutorial") && UniversalVariables.tutorialActive);
		Assert.False (Shown ("NewGame") || Shown ("Shot"));
		// Five taps, 0.25 s apart, reach instruction6; the sixth closes the tutorial and saves
		// HowTo.
		for (int i = 0; i < 5; i++) {
			p.Do ("tap Tutorial", "wait 0.25");
		}
		Assert.Equal ("instruction6", Sprite ("instructionObj"));
		p.Do ("tap Tutorial", "wait 0.25");
		Assert.False (Shown ("Tutorial") || UniversalVariables.tutorialActive);
		Assert.True (Shown ("NewGame") && PlayerPrefs.HasKey ("HowTo"));
		Assert.NotNull (GameObject.FindGameObjectWithTag ("11"));
		// Close and escape each dismiss the tutorial early and bring back New game.
		p.Do ("tap HowToPlay", "wait 0.2", "tap Close");
		Assert.False (Shown ("Tutorial") || UniversalVariables.tutorialActive);
		Assert.True (Shown ("NewGame"));
		p.Do ("tap HowToPlay", "wait 0.2", "key escape");
		Assert.False (Shown ("Tutorial"));
		Assert.True (Shown ("NewGame"));
		// TutYes opens the tutorial and hides TutYes, TutNo and TutGFX.
		p.Do ("tap TutYes", "wait 0.2");
		Assert.True (Shown ("Tutorial"));
		Assert.False (Shown ("TutYes") || Shown ("TutNo") || Shown ("TutGFX"));
	}

	[Fact]
	public void NewGame_FirstTimeThroughTheTutorial_LaterStraightToTheGame () {
		// With HowTo not yet saved, New game leads through the tutorial; six taps finish it and
		// start the fade, and level 1 is loaded one second later.
		var p = new Play ().Do ("wait 3", "tap NewGame", "wait 0.2");
		Assert.True (Shown ("Tutorial"));
		for (int i = 0; i < 6; i++) {
			p.Do ("tap Tutorial", "wait 0.25");
		}
		Assert.True (Shown ("FadeOutCanvas"));
		p.Do ("wait 1");
		Assert.Equal (1, Engine.level);
		// On the same prefs HowTo is saved, so New game fades straight to level 1 without the
		// tutorial.
		var later = new Play (prefs: p.prefs).Do ("wait 3", "tap NewGame");
		Assert.True (Shown ("FadeOutCanvas"));
		Assert.False (Shown ("Tutorial"));
		later.Do ("wait 1");
		Assert.Equal (1, Engine.level);
	}

	[Fact]
	public void Rate_SendsTheLaunchCountAndOpensTheStore () {
		new Play (() => {
			PlayerPrefs.SetInt ("LaunchCounterUpgraded", 4);
			PlayerPrefs.SetInt ("cZVX01ssRD", 1);
		}).Do ("wait 3", "tap Rate");
		// The seeded counter of 4 ends at 5, while the Rate event carries 4 and exactly one store
		// URL is opened.
		Assert.Equal (5, PlayerPrefs.GetInt ("LaunchCounterUpgraded"));
		Assert.Equal ("Rate_MM_BtnPressed {launchCount: 4}", Analytics.events.Last ());
		Assert.Contains ("store/apps", Application.openedURLs.Single ());
	}

	[Fact]
	public void Escape_QuitsFromTheMenu_NotWhileATutorialIsOpen () {
		// Escape while the tutorial is open closes it, and a second escape right after does not
		// quit; after a second, escape from the menu requests a quit.
		var p = new Play ().Do ("wait 3", "tap HowToPlay", "wait 0.2", "key escape", "key escape");
		Assert.False (Application.quitRequested);
		p.Do ("wait 1", "key escape");
		Assert.True (Application.quitRequested);
		// The flag is cleared so the next check sees only a new request.
		Application.quitRequested = false;
		// After Close, escape quits with no wait.
		p.Do ("tap HowToPlay", "wait 0.2", "tap Close", "key escape");
		Assert.True (Application.quitRequested);
	}

	[Fact]
	public void RewardedAd_OnTheFirstLaunchGivesTheExtraLifeForTheNextGame () {
		// In a first-launch game, tapping Ad after a finished ad at 50 s gives reward 1 and the
		// extra life, and hides the Ad button.
		var p = InGame ().Do ("wait 50", "ad finished", "tap Ad");
		Assert.Equal (1, UniversalVariables.powerUpReward);
		Assert.True (UniversalVariables.extraLife);
		Assert.Equal ("ExtraLife", Sprite ("Unlocked"));
		Assert.False (Shown ("Ad"));
		// Replay carries the extra life into the next game.
		p.Do ("tap Replay", "wait 1");
		Assert.True (Shown ("ExtraLife"));
	}

	[Fact]
	public void RewardedAd_SkippedAsksToRewatch_NoVideoIsANetworkError_FinishedWinsAnyOfTheSeven () {
		// With the counter seeded at 3, a skipped ad shows RewatchAd and turns off the Ad renderer
		// for 2.1 s.
		var p = InGame (() => PlayerPrefs.SetInt ("LaunchCounterUpgraded", 3)).Do ("wait 50", "ad skipped", "tap Ad");
		Assert.True (Shown ("RewatchAd"));
		Assert.False (Obj ("Ad").GetComponent<Renderer> ().enabled);
		p.Do ("wait 2.1");
		Assert.False (Shown ("RewatchAd"));
		Assert.True (Obj ("Ad").GetComponent<Renderer> ().enabled);
		// The next tap, with no new ad line, shows NetworkFailedGeneric for 2.1 s and gives no
		// reward.
		p.Do ("tap Ad");
		Assert.True (Shown ("NetworkFailedGeneric"));
		p.Do ("wait 2.1");
		Assert.False (Shown ("NetworkFailedGeneric"));
		Assert.Equal (0, UniversalVariables.powerUpReward);
		var won = new SortedSet<int> ();
		// Each finished ad hides the Ad button, so it is turned back on before every tap; across a
		// hundred rewards, each value from 1 to 7 must appear and no other.
		for (int i = 0; i < 100; i++) {
			Obj ("Ad").SetActive (true);
			p.Do ("ad finished", "tap Ad");
			won.Add (UniversalVariables.powerUpReward);
		}
		Assert.Equal (new [] { 1, 2, 3, 4, 5, 6, 7 }, won);
	}
}
