/*
 * Drives the game through Session scripts of text commands such as press, release, hit, land,
 * wait, send, show and prefs. It checks the printed scene tree, the saved preferences and fields
 * read back with get. Most tests enter a stage through the stage helper, then shoot and report
 * hits by brick column and row, so each expected number follows from that stage's layout. Board
 * checks read Vars.bricksArr as a dynamic two-dimensional array indexed [column, row]. One test
 * reads the level files straight from disk instead.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

public class StageTests
{
	/// <summary>
	/// Starts a session from Session.returning followed by saved, then enters stage n. Each line in
	/// saved must end in a newline, as every caller's does, so that its keys do not run into one
	/// another.
	/// </summary>
	static Session stage(int n, string saved = "")
	{
		Session s = new Session(Session.returning + saved);
		s.run(Session.toStage(n));
		return s;
	}

	[Fact]
	public void aStageOpensWithItsBricksBallsLevelWaitingLinesAndGauge()
	{
		Session s = stage(2);
		string shown = s.run("show GameManager");
		// A fresh stage 2 shows its level title, ten balls and one line. The first star is grey at
		// 0.5 and the gauge is empty. The brick at column 10, row 0 has hp 0, so its hp label is
		// switched off.
		Assert.Contains("stageTxt \"L   E   V   E   L   2\"", shown);
		Assert.Contains("ballCountTxt \"x   10\"", shown);
		Assert.Contains("remailLine \"L i n e    :  1\"", shown);
		Assert.Contains("starImg_1 [starImg_1 (0.5, 0.5, 0.5, 1)]", shown);
		Assert.Contains("fillGuage [fillGuage (1, 1, 1, 1) fill 0]", shown);
		Assert.Contains("BRICK_0,0 [brick_2 (0.45, 0.51, 0.65, 1)]\n      hpTxt \"1\"", shown);
		Assert.Contains("BRICK_8,2 [brick_1 (0.21, 0.31, 0.51, 1)]\n      hpTxt \"3\"", shown);
		Assert.Contains("BRICK_10,0 [brick_25 (1, 1, 1, 1)]\n      hpTxt \"0\" off", shown);
		Assert.DoesNotContain("reviewPanel", shown);
	}

	[Fact]
	public void theFirstPlayAsksForAReviewAndBlocksTheShotUntilAnswered()
	{
		// Only the day line is saved here, unlike Session.returning, which is what makes the
		// review panel appear on the first play.
		Session s = new Session("day=" + Session.today + "\n");
		s.run(Session.toStage(1));
		Assert.Contains("reviewPanel", s.run("show"));
		Assert.Contains("review=1", s.run("prefs"));
		// The shot is blocked while the panel is open, so stage 1 still shows three balls.
		s.run(Session.shoot);
		Assert.Contains("ballCountTxt \"x   3\"", s.run("show ballCountTxt"));

		Assert.Contains("open market://details?id=" + s.get("UnityEngine.Application", "identifier"), s.run("send GameManager reviewYes"));
		Assert.Contains("reviewPanel", s.run("show"));
		// The panel closes on a delay: it is still shown right after the answer and gone after 0.3
		// seconds. Only then does the shot empty the count to zero.
		s.run("wait 0.3");
		Assert.DoesNotContain("reviewPanel", s.run("show"));
		s.run(Session.shoot);
		Assert.Contains("ballCountTxt \"x   0\"", s.run("show ballCountTxt"));
	}

	// Fixed bricks, walls and bomb boxes (24 to 26) never move: while rows come in, a brick or item
	// above one would stop there and be covered by the next row.
	[Fact]
	public void everyStagesStarsRiseAndNothingStandsAboveAFixedBrickWhileRowsComeIn()
	{
		// Reads every level file copied next to the test binaries. Row 0 is a header; the later
		// rows hold one number per column.
		foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "levels")))
		{
			int[][] rows = File.ReadAllLines(file).Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray()).ToArray();
			// The first three header numbers must strictly increase.
			Assert.True(rows[0][0] < rows[0][1] && rows[0][1] < rows[0][2], file);
			// The column scan runs only when the fifth header number is positive, and it covers
			// columns 0 to 10.
			for (int x = 0; x < 11 && rows[0][4] > 0; x++)
			{
				bool above = false;
				for (int y = 1; y < rows.Length; y++)
				{
					// A cell's type is its value divided by 1000 with integer division, so 25003
					// gives 25, which counts as fixed.
					bool isFixed = rows[y][x] / 1000 >= 24 && rows[y][x] / 1000 <= 26;
					Assert.False(above && isFixed, file + " column " + x);
					// above becomes true once a non-empty, non-fixed cell has appeared in an
					// earlier row of this column. Any fixed cell after that point fails the test.
					above |= rows[y][x] > 0 && !isFixed;
				}
			}
		}
	}

	[Fact]
	public void pressAimsReleaseFiresOneBallPerStepThenTheSpeedUps()
	{
		Session s = stage(2);
		Assert.DoesNotContain("guide", s.run("show"));
		// The aiming guide exists only while the press is held.
		Assert.Contains("guide [guide", s.run("press 360 800\nshow guide"));
		s.run("release 360 800");
		Assert.DoesNotContain("guide", s.run("show"));
		Assert.Contains("ballCountTxt \"x   9\"", s.run("show ballCountTxt"));
		// Release fires one ball at once, so 9 are left. The rest leave within a second, bringing
		// the count to 0.
		Assert.Contains("ballCountTxt \"x   0\"", s.run("wait 1\nshow ballCountTxt"));
		Assert.Contains("speedUp [speedUp (1, 1, 1, 1)] off", s.run("show speedUp"));
		// The speedUp button stays off until 3 more seconds have passed, and time then runs at
		// 1.5. After 4 more seconds it runs at 2.
		Assert.Contains("speedUp [speedUp (1, 1, 1, 1)]\n", s.run("wait 3\nshow speedUp"));
		Assert.Equal(1.5f, s.get("UnityEngine.Time", "timeScale"));
		s.run("wait 4");
		Assert.Equal(2f, s.get("UnityEngine.Time", "timeScale"));
	}

	[Theory]
	[InlineData("100")]
	[InlineData("1100")]
	public void aReleaseBelowTheLauncherOrAtTheTopFiresNothing(string y)
	{
		Session s = stage(2);
		// At y 100 or y 1100 the release is ignored. The count stays at 10 and no ball is in
		// flight to report a hit for.
		s.run("press 360 " + y + "\nrelease 360 " + y + "\nwait 1");
		Assert.Contains("ballCountTxt \"x   10\"", s.run("show ballCountTxt"));
		Assert.Contains("no ball in flight", s.run("hit 0 0"));
	}

	[Fact]
	public void hitsBreakBricksWithAGrowingComboAndLightTheStars()
	{
		Session s = stage(1);
		s.run(Session.shoot);
		// On stage 1 the brick at 1,0 survives one hit with hp 1. The brick at 0,0 breaks, leaving
		// a pop effect and a score popup of 10.
		Assert.Contains("hpTxt \"1\"", s.run("hit 1 0\nshow BRICK_1,0"));
		string shown = s.run("hit 0 0\nshow gamePanel");
		Assert.DoesNotContain("BRICK_0,0", shown);
		Assert.Contains("popEffect_0", shown);
		Assert.Contains("scoreEff\n    txt \"10\"", shown);
		// Breaking 1,0 next scores 20 because the combo grows, which makes the total 10 + 20 = 30.
		// That lights two stars and half fills the gauge.
		shown = s.run("hit 1 0\nshow GameManager");
		Assert.Contains("txt \"20\"", shown);
		Assert.Contains("scoreTxt \"30\"", shown);
		Assert.Contains("starImg_1 [starImg_1 (1, 1, 1, 1)]", shown);
		Assert.Contains("starImg_2 [starImg_2 (1, 1, 1, 1)]", shown);
		Assert.Contains("starImg_3 [starImg_3 (0.5, 0.5, 0.5, 1)]", shown);
		Assert.Contains("fill 0.5", shown);
		// The pop effect is removed after about a second.
		Assert.DoesNotContain("popEffect", s.run("wait 1.1\nshow gamePanel"));
	}

	[Fact]
	public void eachBrickTypeDoesWhatItsNumberSays()
	{
		// colorNum=0 is saved here, so this test starts under that colour setting.
		Session s = stage(2, "colorNum=0\n");
		// The checks below read this same array object while the turn goes on.
		dynamic bricks = s.get("Vars", "bricksArr");
		s.run(Session.shoot);
		Assert.Contains("sound snd_bounce", s.run("hit 0 0"));
		Assert.True(bricks[0, 0] == null);
		// Two hits on the brick at 4,0 spawn an extra ball and mark the brick used, but it stays
		// on the board until the turn ends.
		Assert.Contains("addBallPrefab", s.run("hit 4 0\nhit 4 0\nshow gamePanel"));
		Assert.True(bricks[4, 0].isUsed);
		Assert.Contains("sound snd_hole", s.run("hit 5 1"));
		// The ball that hits 5,1 is taken in, so the landing count shows 1.
		Assert.Contains("resetBallCount \"x   1\"", s.run("show resetBallCount"));
		s.run("hit 10 0\nhit 10 1");
		Assert.Equal(1, bricks[10, 1].hp);
		s.run("hit 8 1");
		Assert.Equal(2, bricks[8, 2].hp);
		s.run("hit 6 0");
		// A single hit on 6,0 clears bricks 1 to 3 in row 0 and takes hp off bricks 7, 9 and 10.
		Assert.True(bricks[1, 0] == null && bricks[2, 0] == null && bricks[3, 0] == null);
		Assert.Equal(1, bricks[7, 0].hp);
		Assert.Equal(1, bricks[9, 0].hp);
		Assert.Equal(0, bricks[10, 0].hp);

		s.run("land\nwait 1");
		// The board is fetched again after the rows come down, and the later checks use this new
		// array.
		bricks = s.get("Vars", "bricksArr");
		// Used bricks and the bricks at 6,0 and 8,1 are gone after the turn. The bricks at 5,2,
		// 9,0 and 10,0 change type, and the bricks at 10,1 and 7,1 are left open. The one extra
		// ball makes the count 11.
		Assert.True(bricks[4, 0] == null && bricks[6, 0] == null && bricks[8, 1] == null);
		Assert.Equal(14, bricks[5, 2].type);
		Assert.Equal(24, bricks[9, 0].type);
		Assert.Equal(25, bricks[10, 0].type);
		Assert.True(bricks[10, 1].isOpen);
		Assert.True(bricks[7, 1].isOpen);
		Assert.Contains("ballCountTxt \"x   11\"", s.run("show ballCountTxt"));

		// In the next turn, hitting the open brick at 10,1 also removes 9,0. The open brick at 7,1
		// breaks and spawns a ball, so the count reaches 12 after landing.
		s.run(Session.shoot + "\nhit 10 1");
		Assert.True(bricks[9, 0] == null && bricks[10, 1] == null);
		Assert.Contains("addBallPrefab", s.run("hit 7 1\nshow gamePanel"));
		Assert.True(bricks[7, 1] == null);
		Assert.Contains("ballCountTxt \"x   12\"", s.run("land\nwait 1\nshow ballCountTxt"));
	}

	[Fact]
	public void aTurnEndsWhenTheBallsLandAndTheBricksComeDown()
	{
		Session s = stage(2);
		dynamic bricks = s.get("Vars", "bricksArr");
		s.run(Session.shoot + "\nland");
		// Landing shows the count to reset to, but the bricks move only after the wait. The hp-2
		// brick passes from row 2 to row 3 and updates its own y, and a new type 1 brick fills
		// 0,0.
		Assert.Contains("resetBallCount \"x   10\"", s.run("show resetBallCount"));
		Assert.Equal(2, bricks[0, 2].hp);
		s.run("wait 1");
		Assert.True(bricks[0, 2] == null);
		Assert.Equal(2, bricks[0, 3].hp);
		Assert.Equal(3, bricks[0, 3].y);
		Assert.Equal(1, bricks[0, 0].type);
		Assert.DoesNotContain("remailLine", s.run("show"));
		// The line label and the landing count are switched off once the turn has finished.
		Assert.Contains("resetBallCount \"x   10\" off", s.run("show resetBallCount"));
	}

	[Fact]
	public void aBrickAtRowTenShowsDangerAndAtRowTwelveEndsTheGame()
	{
		Session s = stage(3);
		// On stage 3 one turn brings a brick far enough down to show danger without ending the
		// game. The second turn, after a 2 second wait, opens the result panel with a continue
		// cost of 50.
		s.run(Session.shoot + "\nland\nwait 1");
		Assert.Contains("danger", s.run("show danger"));
		Assert.DoesNotContain("resultPanel", s.run("show"));
		s.run(Session.shoot + "\nland\nwait 2");
		string shown = s.run("show resultPanel");
		Assert.Contains("gameResultTxt \"R     E     S     U     L     T\"", shown);
		Assert.Contains("continueCostTxt \"50\"", shown);
	}

	[Fact]
	public void callBallBringsTheFlyingBallsHomeAndEndsTheTurn()
	{
		Session s = stage(2);
		s.run("press 360 800\nrelease 360 800\nwait 0.2");
		// Calling the balls back plays snd_call and clears every flying ball, so hits have nothing
		// to act on. After a second the count returns to 10 and the rows have already moved down.
		Assert.Contains("sound snd_call", s.run("send GameManager callBall"));
		Assert.Contains("no ball in flight", s.run("hit 0 2"));
		s.run("wait 1");
		Assert.Contains("ballCountTxt \"x   10\"", s.run("show ballCountTxt"));
		Assert.Equal(3, ((dynamic)s.get("Vars", "bricksArr"))[0, 3].y);
	}

	[Fact]
	public void undoRestoresTheBoardFreeThenForFiftyCoinsThenOpensTheShop()
	{
		Session s = stage(2, "undo=1\ncoin=60\n");
		Assert.Contains("itemCountTxt \"x1\"", s.run("show undoBtn"));
		// The first undo spends the one saved undo. It restores the hit brick and the used
		// extra-ball brick, and puts the count back to 10. The button then shows the coin price of
		// 50.
		s.run(Session.shoot + "\nhit 0 2\nhit 4 0\nsend GameManager undo");
		dynamic bricks = s.get("Vars", "bricksArr");
		Assert.Equal(2, bricks[0, 2].hp);
		Assert.False(bricks[4, 0].isUsed);
		Assert.Contains("ballCountTxt \"x   10\"", s.run("show ballCountTxt"));
		Assert.Contains("itemCountTxt \"50\"", s.run("show undoBtn"));
		Assert.Contains("undo=0", s.run("prefs"));

		// With no undos left, the second undo takes 50 coins, bringing 60 down to 10.
		s.run(Session.shoot + "\nhit 0 2\nsend GameManager undo");
		Assert.Equal(2, ((dynamic)s.get("Vars", "bricksArr"))[0, 2].hp);
		Assert.Contains("coin=10", s.run("prefs"));

		// With only 10 coins, undo opens the shop and the hit stays on the board at hp 1.
		s.run(Session.shoot + "\nhit 0 2\nsend GameManager undo");
		Assert.Contains("shopPanel", s.run("show"));
		Assert.Equal(1, ((dynamic)s.get("Vars", "bricksArr"))[0, 2].hp);

		// the turn that broke the last brick, undone, does not clear the stage
		s = stage(10, "undo=1\n");
		// Stage 10 is cleared by hitting 5,0. Undoing that turn brings the brick back, so the
		// later landing plays no win sound and a brick with hp 1 is left at 5,1.
		s.run(Session.shoot + "\nhit 5 0\nsend GameManager undo\n" + Session.shoot + "\nland\nwait 2");
		Assert.DoesNotContain("snd_win", s.output);
		Assert.Equal(1, ((dynamic)s.get("Vars", "bricksArr"))[5, 1].hp);
	}

	[Fact]
	public void itemsUseTheirCountThenCoinsThenOpenTheShop()
	{
		Session s = stage(2, "powerUp=1\ncoin=150\n");
		Assert.Contains("itemCountTxt \"x1\"", s.run("show item_powerUp"));
		// The saved powerUp is spent, so the button turns grey and switches to a coin price of
		// 100. The red launcher then lets a single hit remove the hp-2 brick at 0,2.
		s.run("send GameManager powerUp item_powerUp");
		string shown = s.run("show uipanel");
		Assert.Contains("item_powerUp [item_powerUp (0.5, 0.5, 0.5, 1)]\n    coinImg [coinImg (1, 1, 1, 1)]\n    itemCountTxt \"100\"", shown);
		Assert.Contains("ballPos [ballPos (1, 0, 0, 1)]", shown);
		s.run(Session.shoot + "\nhit 0 2");
		Assert.True(((dynamic)s.get("Vars", "bricksArr"))[0, 2] == null);

		// With no addBall saved, adding 30 balls costs coins: 10 + 30 gives 40 balls and 150 - 100
		// leaves 50 coins. hpDown with 50 coins opens the shop and leaves the coins untouched.
		s.run("land\nwait 1\nsend GameManager add30 item_addBall");
		Assert.Contains("ballCountTxt \"x   40\"", s.run("show ballCountTxt"));
		Assert.Contains("coin=50\n", s.run("prefs"));
		s.run("send GameManager hpDown");
		Assert.Contains("shopPanel", s.run("show"));
		Assert.Contains("coin=50\n", s.run("prefs"));

		// items in use when hpDown clears the stage are free again after a replay
		s = stage(1, "addBall=2\npowerUp=2\nhpDown=1\n");
		string items = "\nsend GameManager add30 item_addBall\nsend GameManager powerUp item_powerUp";
		// The items are used again after a replay and their counts still cover them, so stage 1's
		// 3 balls become 33 and the launcher is red again.
		s.run(items + "\nsend GameManager hpDown\nwait 2\nsend GameManager replay\nwait 1" + items);
		shown = s.run("show uipanel");
		Assert.Contains("ballCountTxt \"x   33\"", shown);
		Assert.Contains("ballPos [ballPos (1, 0, 0, 1)]", shown);
	}

	[Fact]
	public void hpDownTakesAThirdOfEachBricksHpAndAtLeastThree()
	{
		Session s = stage(12, "hpDown=1\n");
		dynamic bricks = s.get("Vars", "bricksArr");
		// After hpDown on stage 12, each brick's hp matches the rule in the test name. The button
		// then shows the coin price of 100, since the single saved use is gone.
		Assert.Contains("hpDownEffect", s.run("send GameManager hpDown\nshow framePanel"));
		Assert.Equal(8, bricks[9, 0].hp);
		Assert.Equal(8, bricks[5, 0].hp);
		Assert.Equal(1, bricks[1, 0].hp);
		Assert.Equal(5, bricks[0, 1].hp);
		Assert.Contains("itemCountTxt \"100\"", s.run("show item_hpDown"));
	}

	[Fact]
	public void aContinueCostsFiftyMoreEachTimeAndTheTimerEndsInTheFailPanel()
	{
		Session s = stage(3, "coin=120\n");
		string twoTurns = Session.shoot + "\nland\nwait 1\n" + Session.shoot + "\nland\nwait 2";
		// The first continue costs 50, so 120 becomes 70, and the bottom row 11 is cleared.
		s.run(twoTurns + "\nsend GameManager continueGame\nwait 2");
		Assert.Contains("coin=70", s.run("prefs"));
		Assert.True(((dynamic)s.get("Vars", "bricksArr"))[0, 11] == null);
		Assert.DoesNotContain("resultPanel", s.run("show"));

		for (int turn = 0; turn < 10; turn++)
			s.run(Session.shoot + "\nland\nwait 1");
		// Ten more turns bring back the game over, and the price is now 100. With 70 coins,
		// continuing opens the shop.
		Assert.Contains("continueCostTxt \"100\"", s.run("wait 1\nshow resultPanel"));
		s.run("send GameManager continueGame");
		Assert.Contains("shopPanel", s.run("show"));
		// Once the shop is closed and 10 seconds pass without continuing, the panel turns into the
		// level fail result with neither continue nor double chance.
		s.run("send GameManager closeShop\nwait 10");
		string shown = s.run("show resultPanel");
		Assert.Contains("gameResultTxt \"L   E   V   E   L      3\"", shown);
		Assert.Contains("result_fail", shown);
		Assert.DoesNotContain("result_continue", shown);
		Assert.DoesNotContain("doubleChanceObj", shown);
	}

	[Theory]
	[InlineData(20, true)]
	[InlineData(3, false)]
	public void aStageFailedTwiceFromTwentyOnOffersTheDoubleChance(int stageNumber, bool offered)
	{
		Session s = stage(stageNumber);
		// Stage 20 ends after one turn, while stage 3 needs two, as in the danger test. The extra
		// final wait lets the result panel open.
		string gameOver = Session.shoot + "\nland\nwait 1\n" + (stageNumber == 3 ? Session.shoot + "\nland\nwait 1\n" : "") + "wait 1";
		// The continue panel is closed and the stage replayed, so the second game over counts as
		// the stage's second failure. The price label shows only for stage 20.
		s.run(gameOver + "\nsend GameManager closeContinuePanel\nsend GameManager replay\nwait 1\n" + gameOver);
		string shown = s.run("show resultPanel");
		Assert.Contains("result_continue", shown);
		Assert.Equal(offered, shown.Contains("doubleChanceCostTxt \"$1.99\""));
	}

	[Fact]
	public void aClearSavesTheBetterStarsShowsThemAndOpensTheNextStage()
	{
		Session s = stage(1, "star_1=2\n");
		// Breaking row 0 of stage 1 in the first turn plays the win sound and earns three stars.
		// That replaces the saved 2, shows star_3 and lets the next button be pressed.
		s.run(Session.shoot + "\nhit 0 0\nhit 1 0\nhit 1 0\nhit 2 0\nland\nwait 2");
		string shown = s.run("show resultPanel");
		Assert.Contains("sound snd_win", s.output);
		Assert.Contains("gameResultTxt \"L   E   V   E   L      1\"", shown);
		Assert.Contains("star_3 [star_3 (1, 1, 1, 1)]\n", shown);
		Assert.Contains("next [next (1, 1, 1, 1)] button", shown);
		// Both expected prefs strings join adjacent keys, so they depend on the order in which
		// prefs prints them.
		Assert.Contains("review=1\nstar_1=3", s.run("prefs"));

		// A slower clear over three turns earns two stars, but the saved star_1 stays at 3.
		s.run("send GameManager replay\nwait 1\n" + Session.shoot + "\nhit 0 0\nland\nwait 1\n" + Session.shoot + "\nhit 1 1\nland\nwait 1\n" + Session.shoot + "\nhit 1 2\nhit 2 2\nland\nwait 2");
		shown = s.run("show resultPanel");
		Assert.Contains("star_2 [star_2 (1, 1, 1, 1)]\n", shown);
		Assert.Contains("star_3 [star_3 (1, 1, 1, 1)] off", shown);
		Assert.Contains("star_1=3", s.run("prefs"));

		Assert.Contains("L   E   V   E   L   2", s.run("send GameManager nextStage\nwait 1\nshow stageTxt"));
		Assert.DoesNotContain("resultPanel", s.run("show"));
	}

	[Fact]
	public void theLastStagesClearGreysNext()
	{
		Session s = stage(20);
		// After these two hits the stage 20 brick at 5,0 has hp 19. Nineteen more hits break it
		// and clear the last stage, which greys out next at alpha 0.5.
		s.run(Session.shoot + "\nhit 5 0\nhit 0 11");
		Assert.Contains("hpTxt \"19\"", s.run("show BRICK_5,0"));
		for (int i = 0; i < 19; i++)
			s.run("hit 5 0");
		s.run("land\nwait 2");
		Assert.Contains("next [next (1, 1, 1, 0.5)]\n", s.run("show resultPanel"));
		Assert.Contains("star_20=3", s.run("prefs"));
	}

	[Fact]
	public void pauseResumeHomeAndTheDayThemeSwitch()
	{
		Session s = stage(1, "colorNum=7\n");
		// Pausing shows banner 2 and blocks shooting. Escape resumes the game and shows banner 1.
		Assert.Contains("ad banner 2", s.run("send GameManager pauseGame\nwait 0.2"));
		Assert.Contains("pausePanel", s.run("show"));
		s.run(Session.shoot);
		Assert.Contains("ballCountTxt \"x   3\"", s.run("show ballCountTxt"));
		Assert.Contains("ad banner 1", s.run("escape"));
		Assert.DoesNotContain("pausePanel", s.run("show"));
		// The two escapes pause and resume in turn, then resumeGame leaves the game running.
		s.run("escape\nescape\nsend GameManager resumeGame\nwait 0.2");
		Assert.DoesNotContain("pausePanel", s.run("show"));

		// changeDay moves colorNum from 7 to 0 and recolours the launcher, the flying ball and the
		// bricks. A second call recolours the bricks again.
		s.run("press 360 800\nrelease 360 800\nsend GameManager changeDay");
		string shown = s.run("show GameManager");
		Assert.Contains("colorNum=0", s.run("prefs"));
		Assert.Contains("ballPos [ballPos (1, 0.76, 0.25, 0.85)]", shown);
		Assert.Contains("BALL_0 [ballPrefab (1, 0.76, 0.25, 0.85)]", shown);
		Assert.Contains("BRICK_1,0 [brick_1 (0.21, 0.31, 0.51, 1)]", shown);
		s.run("send GameManager changeDay");
		Assert.Contains("BRICK_1,0 [brick_1 (0.55, 0.27, 0.16, 1)]", s.run("show BRICK_1,0"));

		// Going home from the pause menu loads the STAGE scene and shows an interstitial ad.
		Assert.Contains("scene STAGE", s.run("send GameManager pauseGame\nwait 0.2\nsend GameManager goHome\nwait 0.2"));
		Assert.Contains("ad interstitial", s.output);
	}
}
