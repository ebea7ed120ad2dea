/*
 * Drives the game through the Play helper and checks what comes out. Each test starts a scene,
 * mostly through InGame with an optional setup action, then steps it with Do commands (wait, tap,
 * strike, place, signin) and Hit. It then reads static state on GUIScore, Timer, Launcher,
 * Projectile and UniversalVariables, and scene objects found by name or tag. Before a hit, the
 * tests call Paint and Aim and set RandomGenerator.identity to decide whether the shot matches.
 * The stub service's board, achievements and the prefs file show what reached the outside.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;
using static Play;

public class GameTests {

	// A board with no two neighbours alike.
	static readonly string[] Plain = { "BRYG", "RYGB", "YGBR", "GBRY", "BRYG" };

	[Fact]
	public void CountIn_BeepsThreeTwoOne_ThenLaunchesTheShot () {
		// HowTo is stored as 1 before the scene starts; waiting, tapping NewGame and waiting again
		// is expected to land on level 1 with the count-in running.
		var p = new Play (() => PlayerPrefs.SetInt ("HowTo", 1)).Do ("wait 3", "tap NewGame", "wait 1");
		Assert.Equal (1, Engine.level);
		Assert.Null (GameObject.FindGameObjectWithTag ("11"));
		var shown = new System.Collections.Generic.List<string> ();
		while (Shown ("CountIn")) {
			p.Do ("wait 0.1");
			shown.Add (Text ("CountIn"));
		}
		// Distinct keeps first-seen order, so this checks that the text, sampled every 0.1
		// seconds, goes blank, 3, 2, 1, 0 in that sequence.
		Assert.Equal (new [] { "", "3", "2", "1", "0" }, shown.Distinct ());
		// One count-in sound instance for each of 3, 2 and 1.
		Assert.Equal (3, Engine.objects.Count (o => o.name == "SFXCountin(Clone)"));
		Assert.True (Launcher.gameActive);
		Assert.NotNull (GameObject.FindGameObjectWithTag ("11"));
	}

	[Fact]
	public void Board_FiveByFourOfColours_PreviewsAndTheRewardPowerUp () {
		InGame (() => UniversalVariables.powerUpReward = 4);
		// Board is read row-major: index i is row i / 4 and column i % 4, so i = 6 is row 1,
		// column 2, whose name must start with "1 2".
		var tags = Enumerable.Range (0, 20).Select (i => Board [i / 4, i % 4]).ToList ();
		Assert.All (Enumerable.Range (0, 20), i => Assert.StartsWith (i / 4 + " " + i % 4, Board [i / 4, i % 4].name));
		Assert.All (tags, b => Assert.True (b.activeInHierarchy && b.tag == b.transform.Find ("Cube").tag));
		// Exactly one block carries tag 8; every other one carries a colour tag from 1 to 4.
		Assert.Single (tags, b => b.tag == "8");
		Assert.All (tags.Where (b => b.tag != "8"), b => Assert.Contains (b.tag, new [] { "1", "2", "3", "4" }));
		GameObject core = tags.First (b => b.tag != "8").transform.Find ("Cube").gameObject;
		// A colour tag indexes this array, so tag 3 must show the Yellow sprite; slot 0 is never
		// picked.
		Assert.Equal (new [] { "", "Blue", "Red", "Yellow", "Green" } [int.Parse (core.tag)], core.GetComponent<SpriteRenderer> ().sprite.name);
		Assert.Equal ("" + RandomGenerator.identity, Obj ("cubeOne").tag);
		Assert.Equal (UniversalVariables.cubeTwoPos, Obj ("cubeTwo").transform.position);
		// The reward set in setup is expected to be spent, back to 0, once the board is up.
		Assert.Equal (0, UniversalVariables.powerUpReward);
	}

	[Fact]
	public void Hit_ScoresBreaksRefillsAddsTimeAndPopsUp () {
		var p = InGame ().Do ("wait 6");
		Paint (Plain);
		Aim (2, 2);
		GameObject above = Board [1, 2];
		string next = Obj ("cubeTwo").tag;
		// Captured before the hit, to measure the time it adds and how far the block above falls.
		float countdown = Timer.countdown, y = above.transform.position.y;
		// One target at a time: the second tap selects nothing.
		p.Do ("tap 2 2", "tap 1 1");
		Assert.True (Core (2, 2).GetComponent<Cube> ().Blackout.activeSelf);
		Assert.False (Core (1, 1).GetComponent<Cube> ().objectActive);
		// A tap in the column that is refilling selects nothing either.
		p.Do ("strike 2 2", "tap 0 2");
		Assert.Equal (200, GUIScore.score);
		// Below a score of 5000 a hit pays 200 and adds 2.25 seconds, the first band that
		// ScoringTable_PaysByScoreBand checks.
		Assert.Equal (countdown + 2.25f, Timer.countdown, 3);
		// The preview queue advances: the block that was next in cubeTwo becomes the current one.
		Assert.Equal (next, Obj ("cubeOne").tag);
		Assert.Equal ("+ 200", Latest ("GUIPointsPopup").GetComponent<GUIText> ().text);
		Assert.False (CubeGenerator.cubeOn);
		p.Do ("wait 1");
		// A second later, the block from row 1 has fallen into row 2, 1.4 units lower, and been
		// renamed for its new cell.
		Assert.Same (above, Board [2, 2]);
		Assert.Equal (y - 1.4f, above.transform.position.y, 3);
		Assert.Equal ("2 2", Board [2, 2].name);
		Assert.All (Board.Cast<GameObject> (), b => Assert.True (b.activeInHierarchy));
		Assert.False (CubeGenerator.lockedColumns [2]);
	}

	[Fact]
	public void Miss_LosesTheShotAndClearsTheSelection () {
		var p = InGame ();
		Paint (Plain);
		// On the plain board, identity 1 is a colour other than the block at 0 1, so this hit is a
		// miss: no shot is left and nothing scores.
		RandomGenerator.identity = 1;
		p.Hit (0, 1);
		Assert.Equal (0, Launcher.shotsInPlay);
		Assert.Null (GameObject.FindGameObjectWithTag ("11"));
		Assert.False (CubeGenerator.cubeOn || Core (0, 1).GetComponent<Cube> ().objectActive);
		Assert.True (Core (0, 1).activeInHierarchy);
		Assert.Equal (0, GUIScore.score);
	}

	[Fact]
	public void Run_OfThreeBreaksTogetherWithItsBonus_AndTheColumnRefills () {
		var p = InGame ();
		// Column 0 reads R, Y, B, B, B from the top, so the hit at 4 0 meets a run of three in
		// rows 2 to 4.
		Paint ("RYGR", "YGRY", "BRYG", "BYGR", "BGRY");
		RandomGenerator.identity = 1;
		GameObject top = Board [0, 0], second = Board [1, 0];
		p.Hit (4, 0).Do ("wait 1");
		Assert.Equal (200 * 4, GUIScore.score);
		Assert.Equal (3, GUIScore.blocksBroke);
		// The two survivors each fall three rows, keeping their order: row 1 to row 4 and row 0 to
		// row 3.
		Assert.Same (second, Board [4, 0]);
		Assert.Same (top, Board [3, 0]);
		Assert.All (Enumerable.Range (0, 5), row => Assert.Equal (row + " 0", Board [row, 0].name));
		Assert.All (Board.Cast<GameObject> (), b => Assert.True (b.activeInHierarchy));
		// Every fourth cell of the row-major sequence is in column 0; five distinct objects means
		// no block fills two cells.
		Assert.Equal (5, Board.Cast<GameObject> ().Where ((b, i) => i % 4 == 0).Distinct ().Count ());
		// Row 4 sits at y = -1.6, and the fallen block must have stopped moving.
		Assert.Equal (-1.6f, Board [4, 0].transform.position.y, 3);
		Assert.False (Board [4, 0].GetComponent<CubeMover> ().moveActive);
	}

	[Fact]
	public void Runs_AreFoundThreeToFiveLong_InRowsAndColumns_UpToTheEdges () {
		InGame ();
		// Check clears both match lists, runs checkVertical from one cell with one tag, and
		// returns the vertical and horizontal counts.
		var gen = Obj ("Generator").GetComponent<CubeGenerator> ();
		(int, int) Check (int row, int col, string tag) {
			gen.matchVertical.Clear ();
			gen.matchHorizontal.Clear ();
			gen.checkVertical (row, col, tag);
			return (gen.verticalCount, gen.horizontalCount);
		}
		Paint ("BBBB", "BRYG", "BYGR", "BGRY", "BRYG");
		// Column 0 and row 0 are all B; from the bottom the column counts 5, and row 4 (BRYG)
		// counts nothing across.
		Assert.Equal ((5, 0), Check (4, 0, "1"));
		// From the shared corner both lines count, the row as 3; the pairs pin what checkVertical
		// gives from each start.
		Assert.Equal ((5, 3), Check (0, 0, "1"));
		Assert.Equal ((5, 0), Check (2, 0, "1"));
		Assert.Equal ((0, 4), Check (0, 3, "1"));
		Assert.Equal ((0, 4), Check (0, 1, "1"));
		Paint ("RYGB", "YGRB", "GYYY", "RGBR", "YRGB");
		// Row 2 ends in YYY; from its right end the count is 3 across and nothing down.
		Assert.Equal ((0, 3), Check (2, 3, "3"));
		// A lone match counts 1 down, yet matchVertical is expected to stay empty.
		Assert.Equal ((1, 0), Check (1, 3, "1"));
		Assert.Empty (gen.matchVertical);
	}

	[Fact]
	public void Combo_QuickHitsRaiseTheMultiplier_FourGivesABonusAndAMultiBlock () {
		var p = InGame ();
		Paint (Plain);
		for (int col = 0; col < 4; col++) {
			Aim (4, col);
			p.Hit (4, col);
		}
		Assert.Equal (4, Projectile.multiplier);
		// 200 times multipliers 1 to 4 gives 200, 400, 600 and 800, plus the 1000 bonus at the
		// fourth hit: 3000 in all.
		Assert.Equal (200 + 400 + 600 + 1000 + 800, GUIScore.score);
		Assert.Equal ("trig1", Obj ("PopUp").GetComponent<Animator> ().trigger);
		p.Do ("wait 1.6");
		// 1.6 seconds later, exactly one block tagged 5 is on the board.
		Assert.Single (Board.Cast<GameObject> (), b => b.tag == "5");
		Aim (0, 0);
		p.Hit (0, 0);
		Assert.Equal (1, Projectile.multiplier);
	}

	[Fact]
	public void Combo_BonusesComeAtTheirCountsOnly () {
		var p = InGame ();
		Paint (Plain);
		GUIScore.level = 9;
		// Each entry is a combo count, the bonus it pays and the popup trigger; count 5 pays
		// nothing and leaves trig1 from the count before it.
		var bonus = new [] { (4, 1000, "trig1"), (5, 0, "trig1"), (7, 5000, "trig2"), (12, 10000, "trig3"), (25, 100000, "trig4"), (50, 1000000, "trig5"), (100, 5000000, "trig6") };
		int col = 0;
		foreach ((int count, int amount, string trigger) in bonus) {
			// With the multiplier one short and the last contact set to now, the coming hit
			// becomes the count-th quick hit.
			Projectile.multiplier = count - 1;
			Projectile.prevContact = Time.time;
			Cube.pointsBonus = 0;
			Aim (4, col);
			p.Hit (4, col).Do ("wait 0.6");
			col = (col + 1) % 4;
			Assert.Equal (count, Projectile.multiplier);
			Assert.Equal (amount, Cube.pointsBonus);
			Assert.Equal (trigger, Obj ("PopUp").GetComponent<Animator> ().trigger);
		}
	}

	[Fact]
	public void ScoringTable_PaysByScoreBand_DoubledWhileDoubleUp () {
		InGame ();
		var cube = Core (0, 0).GetComponent<Cube> ();
		// Each entry is a score, the points a hit pays at it and the seconds it adds; at 750000 a
		// hit pays 3000 and adds nothing.
		var bands = new [] { (0, 200, 2.25f), (4999, 200, 2.25f), (5000, 300, 2f), (19999, 300, 2f), (20000, 400, 1.75f), (40000, 500, 1.5f),
			(80000, 1000, 1.25f), (150000, 1500, 1f), (275000, 2000, 0.75f), (500000, 2500, 0.5f), (750000, 3000, 0f) };
		foreach ((int score, int points, float time) in bands) {
			GUIScore.score = score;
			float countdown = Timer.countdown;
			cube.ScoringTable ();
			Assert.Equal (points, GUIScore.points);
			Assert.Equal (time, Timer.countdown - countdown, 3);
		}
		Timer.doubleUpActive = true;
		GUIScore.score = 5000;
		cube.ScoringTable ();
		// With double-up on, the 300 of the 5000 band is paid twice: 600.
		Assert.Equal (600, GUIScore.points);
	}

	[Fact]
	public void PowerUps_TimeSecondShotMultiColourSetAndEveryTwentiethBlock () {
		// After the count-in, PwrUp1 is placed at 4 0 and hit, which should leave 40 seconds on
		// the game clock.
		var p = InGame ().Do ("wait 6", "place 4 0 PwrUp1").Hit (4, 0);
		Assert.Equal (40f, Timer.gameTimeLeft, 1);
		Assert.True (Latest ("TimebarFX").activeInHierarchy);
		p.Do ("place 4 1 PwrUp2").Hit (4, 1);
		// PwrUp2 puts a second shot in play, tagged 12 beside the usual 11.
		Assert.Equal (2, Launcher.shotsInPlay);
		Assert.NotNull (GameObject.FindGameObjectWithTag ("12"));
		p.Do ("wait 1", "place 4 2 CubeMulti");
		RandomGenerator.identity = 9;
		int score = GUIScore.score;
		// Forces the next preview to differ from the current colour (2 when it is 1, else 1), so
		// that the queue visibly advances after the CubeMulti hit.
		string next = Obj ("cubeTwo").tag = Obj ("cubeOne").tag == "1" ? "2" : "1";
		p.Hit (4, 2);
		Assert.True (GUIScore.score > score);
		Assert.Equal (next, Obj ("cubeOne").tag);
		// Colour set, then the colour-set variant: each breaks the blocks of the colour to hit, and only those.
		foreach (string colourSet in new [] { "ColourSet", "ColourSetVariant" }) {
			p.Do ("wait 4", "place 0 0 " + colourSet);
			// The shot takes the colour of the block at 4 3, so that colour's live blocks are the
			// ones expected to break.
			RandomGenerator.identity = int.Parse (Core (4, 3).tag);
			var colour = Board.Cast<GameObject> ().Where (b => b.activeInHierarchy && b.tag == "" + RandomGenerator.identity).Distinct ().ToList ();
			int broke = GUIScore.blocksBroke;
			p.Hit (0, 0);
			Assert.All (colour, b => Assert.False (b.activeInHierarchy));
			// One more than the colour's count, because the colour-set block itself counts as
			// broken too.
			Assert.Equal (colour.Count + 1, GUIScore.blocksBroke - broke);
		}
		// With 19 spawned, the coming break makes the twentieth, which should bring in a block
		// tagged 6 to 9.
		UniversalVariables.cubeSpawnedCount = 19;
		int at = Enumerable.Range (0, 20).First (i => Board [i / 4, i % 4].activeInHierarchy && int.Parse (Board [i / 4, i % 4].tag) <= 4);
		Aim (at / 4, at % 4);
		p.Hit (at / 4, at % 4).Do ("wait 1");
		Assert.Contains (Board.Cast<GameObject> (), b => b.activeInHierarchy && int.Parse (b.tag) is >= 6 and <= 9);
		// A colour set that clears the two bottom blocks of a column drops the live block above them two rows.
		p = InGame ();
		// Column 0 reads R, R, Y, B, B from the top, so the Y in row 2 is the live block that must
		// end in row 4.
		Paint ("RYGB", "RYGR", "YBBR", "BGBY", "BRBG");
		GameObject above = Board [2, 0];
		p.Do ("place 0 0 ColourSet");
		RandomGenerator.identity = 1;
		p.Hit (0, 0).Do ("wait 1");
		Assert.Same (above, Board [4, 0]);
		Assert.Equal (-1.6f, above.transform.position.y, 3);
	}

	[Fact]
	public void PowerUps_DoublePointsForThirtySeconds_ShieldForTwentyFiveWithWarningsAndPayout () {
		// PwrUp3 turns double-up on, so this first-band hit already pays 400 instead of 200.
		var p = InGame ().Do ("place 4 0 PwrUp3").Hit (4, 0);
		Assert.True (Timer.doubleUpActive && Shown ("DoubleUpinPlay"));
		Assert.Equal (400, GUIScore.score);
		p.Do ("wait 2", "place 4 1 PwrUp4").Hit (4, 1);
		Assert.True (Timer.shieldActive && Shown ("ShieldinPlay"));
		Assert.False (Shown ("cubeOne") || Shown ("cubeTwo"));
		p.Do ("wait 2");
		// Picks a colour other than the block's (4 gives 1, 1 gives 2); under shield the hit is
		// still expected to raise the score to 1200.
		RandomGenerator.identity = (int.Parse (Core (4, 2).tag) % 4) + 1;
		p.Hit (4, 2);
		Assert.Equal (1200, GUIScore.score);
		Assert.Equal ("2", Text ("InvincibleCounter"));
		var icon = Obj ("InvincibleIcon").GetComponent<Animator> ();
		// Counted from the shield hit, 20.5 seconds give warning1, 23.5 give warning2, and 25.6
		// are past its 25.
		p.Do ("wait 18.5");
		Assert.Equal ("warning1", icon.trigger);
		p.Do ("wait 3");
		Assert.Equal ("warning2", icon.trigger);
		p.Do ("wait 2.1");
		Assert.False (Timer.shieldActive || Shown ("ShieldinPlay"));
		Assert.True (Shown ("cubeOne") && Shown ("cubeTwo"));
		// Two blocks broken under shield at 600 each pay 1200, taking the score from 1200 to 2400.
		Assert.Equal ("+1200", Text ("InvinciblePointsPopup"));
		Assert.Equal (2400, GUIScore.score);
		p.Do ("wait 5");
		// By now about 32.6 seconds have passed since double-up began, past its 30.
		Assert.False (Timer.doubleUpActive || Shown ("DoubleUpinPlay"));
	}

	[Fact]
	public void ShieldPayout_PerBlockByLevel () {
		InGame ();
		var timer = Obj ("Timer").GetComponent<Timer> ();
		// Per-block payout indexed by level 0 to 10; level 10 is expected to pay 600 again.
		int[] rates = { 600, 600, 900, 1200, 1500, 3000, 4500, 6000, 7500, 9000, 600 };
		GUIScore.blocksBrokeInvincibleMode = 2;
		for (int level = 0; level <= 10; level++) {
			GUIScore.level = level;
			GUIScore.score = 0;
			timer.InvinciblePointsPopupOn ();
			Assert.Equal (rates [level] * 2, GUIScore.score);
		}
	}

	[Fact]
	public void LevelUp_ChangesTheColourSetOnTheBoardAndPreviews () {
		var p = InGame ().Do ("place 0 0 CubeMulti");
		// One point above the 5000 threshold, so level 2 should follow within 0.1 seconds.
		GUIScore.score = 5001;
		p.Do ("wait 0.1");
		Assert.Equal (2, GUIScore.level);
		Assert.Equal ("trig7 levelUp", Obj ("PopUp").GetComponent<Animator> ().trigger);
		Assert.True (Projectile.speedUp);
		// Sprites switch to the Set2 names, keyed by each block's colour tag.
		Assert.Equal ("Set2Clr" + Core (1, 1).tag, Core (1, 1).GetComponent<SpriteRenderer> ().sprite.name);
		Assert.Equal ("Set2Clr" + Obj ("cubeOne").tag, Sprite ("cubeOne"));
		Assert.Equal ("Set2Clr1", Obj ("CubeCore").GetComponent<RandomGenerator> ().Blue.name);
		Assert.Equal ("Multi2", Core (0, 0).GetComponent<Animator> ().state);
		Assert.True (Latest ("LevelUpSFX").activeInHierarchy);
	}

	[Fact]
	public void LevelUp_ComesOnlyAboveEachThreshold () {
		var p = InGame ();
		// At a threshold the level holds, and one point above moves it up: 5000 stays at level 1,
		// 5001 reaches 2.
		int[] thresholds = { 5000, 15500, 33500, 61000, 126000, 238500, 408500, 646000 };
		for (int level = 1; level <= 8; level++) {
			GUIScore.score = thresholds [level - 1];
			p.Do ("wait 0.1");
			Assert.Equal (level, GUIScore.level);
			GUIScore.score++;
			p.Do ("wait 0.1");
			Assert.Equal (level + 1, GUIScore.level);
		}
		// Far past the last threshold, the level stops at 9.
		GUIScore.score = 2000000;
		p.Do ("wait 0.1");
		Assert.Equal (9, GUIScore.level);
	}

	[Fact]
	public void Timer_AlertsAt20And10And5_TimeOutEndsTheGame_OrSpendsTheExtraLife () {
		var p = InGame ();
		var bar = Obj ("Timer").GetComponent<Animator> ();
		// Steps in 0.1-second waits until the time left drops below each mark, then checks the
		// bar's alert.
		foreach ((float at, string alert) in new [] { (20f, "Alert1"), (10f, "Alert2"), (5f, "Alert3") }) {
			while (Timer.gameTimeLeft >= at) {
				p.Do ("wait 0.1");
			}
			Assert.Equal (alert, bar.trigger);
		}
		// The bar's width is the time left times 0.025, so 40 seconds would give 1.
		Assert.Equal (Timer.gameTimeLeft * 0.025f, Obj ("Timer").transform.localScale.x, 3);
		p.Do ("wait 5");
		Assert.True (Timer.gameOver);
		Assert.False (Launcher.gameActive);
		Assert.Null (GameObject.FindGameObjectWithTag ("11"));

		// With an extra life, the clock running out spends the life instead of ending the game.
		p = InGame (() => UniversalVariables.extraLife = true);
		Assert.True (Shown ("ExtraLife"));
		while (UniversalVariables.extraLife) {
			p.Do ("wait 0.1");
		}
		Assert.Null (GameObject.FindGameObjectWithTag ("11"));
		p.Do ("wait 1.1");
		Assert.False (UniversalVariables.extraLife || Shown ("ExtraLife") || Timer.gameOver);
		Assert.True (Launcher.gameActive);
		Assert.NotNull (GameObject.FindGameObjectWithTag ("11"));
		// A second later, play resumes with a fresh shot and 38.5 to 39 seconds on the clock.
		Assert.InRange (Timer.gameTimeLeft, 38.5f, 39f);
		p.Do ("wait 46");
		Assert.True (Timer.gameOver);
		Assert.False (Launcher.gameActive);
	}

	[Fact]
	public void GameOver_RatingScorePersonalBestFinalPanel_AndTheBestIsKept () {
		var p = InGame (() => {
			// A stored best of 1000 and a failed sign-in.
			PlayerPrefs.SetInt ("xxUdSd45ww", 1000);
			PlayGamesPlatform.noConnection = true;
		});
		GUIScore.score = 30000;
		// 48 seconds let the game run out and the end screens come up.
		p.Do ("wait 48");
		Assert.Equal ("GREAT SCORE!", Text ("FinalScoreName"));
		Assert.Equal ("30000", Text ("FinalScorePoints"));
		Assert.True (Shown ("PersonalBest") && Shown ("FinalPanel") && Shown ("PostScore"));
		Assert.False (Shown ("WorldRecord"));
		Assert.Equal (30000, PlayerPrefs.GetInt ("xxUdSd45ww"));
		Assert.Equal (30000, UniversalVariables.usersBestScore);
		// A new Play with the same prefs starts over from the saved values, and the menu must show
		// the kept best.
		new Play (prefs: p.prefs);
		Assert.Equal ("YOUR PERSONAL BEST SCORE:\n30000", Text ("BestScoreDisplay"));
	}

	[Fact]
	public void Records_WorldRecordAboveTheGlobalBest_PersonalBestAboveOwn_NoneOnAFirstGame () {
		// The rival's 2000 is the global best: 3000 beats it, 1500 beats only the player's own
		// 1000, and an own entry of 0 gets no record.
		foreach ((long own, int score, string record) in new [] { (1000L, 3000, "WorldRecord"), (1000L, 1500, "PersonalBest"), (0L, 1500, null) }) {
			var p = InGame (() => {
				PlayGamesPlatform.board ["player"] = own;
				PlayGamesPlatform.board ["rival"] = 2000;
			});
			GUIScore.score = score;
			p.Do ("wait 48");
			Assert.Equal (record == "WorldRecord", Shown ("WorldRecord"));
			Assert.Equal (record == "PersonalBest", Shown ("PersonalBest"));
			Assert.True (Shown ("FinalPanel"));
		}
	}

	[Fact]
	public void GameOver_RatingLabelsByBand_AndTheRewardOfTenOrTwentyPercent () {
		var p = InGame ();
		var timer = Obj ("Timer").GetComponent<Timer> ();
		// Pairs each score with the label expected for it; 100000 and 250000 both read AMAZING
		// SCORE!.
		var labels = new [] { (4999, "SCORE"), (5000, "OK SCORE!"), (10000, "GOOD SCORE!"), (25000, "GREAT SCORE!"), (50000, "SUPERB SCORE!"),
			(100000, "AMAZING SCORE!"), (250000, "AMAZING SCORE!"), (750000, "MASSIVE SCORE!"), (1500000, "EPIC SCORE!"),
			(3000000, "LEGENDARY SCORE!"), (6000000, "ELITE SCORE!") };
		foreach ((int score, string label) in labels) {
			GUIScore.score = score;
			timer.StartCoroutine (timer.ScoreGUITextLarge ());
			p.Do ("wait 1.05");
			Assert.Equal (label, Text ("FinalScoreName"));
		}
		// Reward 5 adds 10 percent to 30000, giving 33000; reward 6 adds 20 percent, giving 36000;
		// either way the reward is used up.
		foreach ((int reward, int score, string title) in new [] { (5, 33000, "Reward10PercentTitle"), (6, 36000, "Reward20PercentTitle") }) {
			UniversalVariables.powerUpReward = reward;
			GUIScore.score = 30000;
			timer.StartCoroutine (timer.ScoreGUITextLarge ());
			p.Do ("wait 3.6");
			Assert.Equal (score, GUIScore.score);
			Assert.True (Shown (title));
			Assert.Equal (0, UniversalVariables.powerUpReward);
		}
	}

	[Fact]
	public void AfterTheGame_PostScoreLeaderboardShareReplayAndMenu () {
		var p = InGame (() => PlayGamesPlatform.noConnection = true);
		GUIScore.score = 2000;
		p.Do ("wait 48", "tap PostScore");
		// Posting without a connection shows the no-connection sprite.
		Assert.Equal ("NoConnectionSprite", Sprite ("NetworkStatusObj"));
		// After a successful sign-in, the same tap posts 2000 to the board.
		p.Do ("wait 1.1", "signin ok", "tap PostScore");
		Assert.Equal (2000, PlayGamesPlatform.board ["player"]);
		p.Do ("wait 1.1", "tap Leaderboard", "tap Share");
		Assert.False (Shown ("PostScore"));
		Assert.Equal (1, PlayGamesPlatform.boardShown);
		// The share goes out through Android intent calls that the stub records, with the score in
		// the text.
		Assert.Contains (AndroidJavaObject.calls, c => c.Contains ("EXTRA_TEXT, I just got a score of 2000"));
		p.Do ("tap Replay", "wait 1");
		// Replay logs an analytics event that carries the score, then zeroes the score and runs
		// the count-in again.
		Assert.Equal ("Replay_LVL_BtnPressed {score: 2000}", Analytics.events.Last (e => e.StartsWith ("Replay")));
		Assert.Equal (0, GUIScore.score);
		Assert.True (Shown ("CountIn"));
		// 52 seconds run out the replayed game; Menu then loads level 0.
		p.Do ("wait 52", "tap Menu", "wait 1");
		Assert.Equal (0, Engine.level);
	}

	[Fact]
	public void Achievements_ForScoreAndBlocks_OnlyWhileSignedIn () {
		var p = InGame ();
		Paint (Plain);
		// One 200-point hit from here crosses 50 blocks and 50000 points, and both achievements
		// are expected.
		GUIScore.blocksBroke = 49;
		GUIScore.score = 49900;
		Aim (2, 2);
		p.Hit (2, 2);
		Assert.Contains ("YOUR_ACHIEVEMENT_ID_8", PlayGamesPlatform.achievements);
		Assert.Contains ("YOUR_ACHIEVEMENT_ID_1", PlayGamesPlatform.achievements);
		GUIScore.score = 1000001;
		p.Do ("wait 0.1");
		Assert.Contains ("ACHIEVEMENT_ID_PLACEHOLDER", PlayGamesPlatform.achievements);
		// Signed out, the hundredth block is still counted, but no achievement is reported for it.
		PlayGamesPlatform.Instance.SignOut ();
		GUIScore.blocksBroke = 99;
		Aim (4, 0);
		p.Hit (4, 0);
		Assert.Equal (100, GUIScore.blocksBroke);
		Assert.DoesNotContain ("YOUR_ACHIEVEMENT_ID_9", PlayGamesPlatform.achievements);
	}
}
