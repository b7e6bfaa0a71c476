/*
 * Checks the title screen through Session scripts. It covers the sound switch and its saved value,
 * the daily reward and its cycle, the back key closing panels in turn, and stage select locking.
 * Two tests call end, then start a new Session from the old prefs file to check what a restart
 * keeps. The prefs strings rely on keys printed next to each other.
 */
using System.IO;
using Xunit;

public class TitleTests
{
	[Fact]
	public void soundSwitchesOffAndOnAndANewStartKeepsIt()
	{
		Session s = new Session(Session.returning);
		s.run(Session.toTitle + "\nsend TitleManager openOption");
		Assert.Contains("sndImg [buttonicon_sound_01", s.run("show sndImg"));

		// Switching sound off still plays the button sound for that press. Later buttons play
		// nothing.
		Assert.Contains("sound snd_btn", s.run("send TitleManager setSound"));
		Assert.Contains("sndImg [buttonicon_sound_02", s.run("show sndImg"));
		Assert.DoesNotContain("sound", s.run("send TitleManager closeOption\nsend TitleManager openShop\nsend TitleManager closeShop"));
		s.end();

		// The new session reads the same prefs file, so snd=1 carries over and the icon starts on
		// 02.
		Session again = new Session(prefsFile: s.prefs);
		Assert.Contains("snd=1", again.run("prefs"));
		again.run(Session.toTitle + "\nsend TitleManager openOption");
		Assert.Contains("sndImg [buttonicon_sound_02", again.run("show sndImg"));
		// Pressed while sound is off, the switch plays nothing and turns the icon back to 01.
		Assert.DoesNotContain("sound", again.run("send TitleManager setSound"));
		Assert.Contains("sndImg [buttonicon_sound_01", again.run("show sndImg"));
	}

	[Fact]
	public void firstOpeningOfADayGrantsItsRewardOnce()
	{
		Session s = new Session();
		// With no saved prefs, the first opening lights day1, dims day2, and grants one hpDown
		// while saving daily=1 and today's day.
		string shown = s.run(Session.toTitle + "\nshow dailyPanel");
		Assert.Contains("day1 [day1 (0, 1, 1, 1)]", shown);
		Assert.Contains("day2 [day2 (1, 1, 1, 0.6)]", shown);
		Assert.Contains("daily=1\nday=" + Session.today + "\nhpDown=1", s.run("prefs"));
		s.run("send TitleManager closeDaily");
		Assert.Equal("", s.run("show dailyPanel"));
		s.end();

		Session sameDay = new Session(prefsFile: s.prefs);
		// The prefs saved on the same day give no panel on the next start.
		Assert.DoesNotContain("dailyPanel", sameDay.run(Session.toTitle + "\nshow"));
	}

	[Theory]
	[InlineData("daily=3\ncoin=5", "coin=105\ndaily=4", "day4", "shopCoinTxt \"105\"")]
	[InlineData("daily=6\ncoin=5", "coin=305\ndaily=0", "day7", "shopCoinTxt \"305\"")]
	[InlineData("daily=5\naddBall=1\npowerUp=2", "addBall=2\ndaily=6", "day6", "shopCoinTxt \"0\"")]
	public void eachNewDayGrantsTheNextRewardAndTheEighthStartsAgain(string saved, string granted, string checkedDay, string coins)
	{
		// Each run opens the title once with the saved daily index. Index 3 with 5 coins lights
		// day4, pays 100 coins and moves to 4. Index 6 lights day7, pays 300 coins and wraps to 0.
		// Index 5 lights day6 and adds one addBall.
		Session s = new Session("day=260101\n" + saved + "\n");
		string shown = s.run(Session.toTitle + "\nshow dailyPanel");
		Assert.Contains(checkedDay + " [" + checkedDay + " (0, 1, 1, 1)]", shown);
		Assert.StartsWith(granted, s.run("prefs"));
		Assert.Contains(coins, s.run("send TitleManager openShop\nshow TitleManager"));
	}

	[Fact]
	public void backKeyClosesTheOpenPanelsInTurnThenAsksToExit()
	{
		Session s = new Session();
		s.run(Session.toTitle + "\nsend TitleManager openOption\nsend TitleManager openShop");
		Assert.Contains("dailyPanel", s.run("show"));

		// Each escape closes the most recently opened panel that is still open: daily first, then
		// shop, then option.
		string shown = s.run("escape\nshow");
		Assert.DoesNotContain("dailyPanel", shown);
		Assert.Contains("shopPanel", shown);
		shown = s.run("escape\nshow");
		Assert.DoesNotContain("shopPanel", shown);
		Assert.Contains("optionPanel", shown);
		Assert.DoesNotContain("optionPanel", s.run("escape\nshow"));

		// With nothing left open, escape shows the exit panel with banner 2, and the next escape
		// hides it with banner 1.
		Assert.Contains("ad banner 2", s.run("escape"));
		Assert.Contains("exitPanel", s.run("show"));
		Assert.Contains("ad banner 1", s.run("escape"));
		Assert.DoesNotContain("exitPanel", s.run("show"));
		s.run("escape\nsend TitleManager exitNo");
		Assert.DoesNotContain("exitPanel", s.run("show"));
		Assert.False((bool)s.get("UnityEngine.Engine", "quitting"));
		Assert.Contains("quit", s.run("escape\nsend TitleManager exitYes"));
		Assert.True((bool)s.get("UnityEngine.Engine", "quitting"));
	}

	[Fact]
	public void stageSelectShowsStarsTheCurrentStageAndLocksTheRest()
	{
		Session s = new Session(Session.returning + "star_1=3\nstar_2=1\n");
		s.run(Session.toTitle + "\nsend TitleManager goStage");
		string shown = s.run("show SelectStagePanel");
		// With stars 3 and 1 saved, stage 3 is current: its button works, its image is stage_02
		// and it has no star. Stages 4 and later lack the button mark and use stage_03.
		Assert.Contains("STAGE 1 [btnPrefab (1, 1, 1, 1)] button\n        img [stage_01 (1, 1, 1, 1)]\n        star [star_3", shown);
		Assert.Contains("STAGE 2 [btnPrefab (1, 1, 1, 1)] button\n        img [stage_01 (1, 1, 1, 1)]\n        star [star_1", shown);
		Assert.Contains("STAGE 3 [btnPrefab (1, 1, 1, 1)] button\n        img [stage_02 (1, 1, 1, 1)]\n        star [star (1, 1, 1, 1)] off", shown);
		Assert.Contains("STAGE 4 [btnPrefab (1, 1, 1, 1)]\n        img [stage_03", shown);
		Assert.Contains("STAGE 20 [btnPrefab (1, 1, 1, 1)]\n        img [stage_03", shown);
		Assert.Contains("not sent: that button is switched off", s.run("send \"STAGE 7\" btnClick"));

		// Clicking stage 3 loads the game with that stage selected. home returns to STAGE, then
		// escape returns to the title.
		Assert.Contains("scene GAME", s.run("send \"STAGE 3\" btnClick"));
		Assert.Equal(3, s.get("Vars", "selectStage"));
		Assert.Contains("L   E   V   E   L   3", s.run("show stageTxt"));
		Assert.Contains("scene STAGE", s.run("send GameManager home"));
		Assert.Contains("scene TITLE", s.run("escape"));
		Assert.Contains("scene TITLE", s.run("send TitleManager goStage\nsend SelectStagePanel backMenu"));
	}
}
