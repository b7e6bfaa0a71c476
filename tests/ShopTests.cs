/*
 * Drives the game through one Session per test: each starts the player with saved settings, sends
 * commands such as send, show, wait, escape and prefs, and checks the printed text. The purchase
 * tests set the billing answer with pay before buying and read coin totals back from prefs. The
 * other tests cover the scenes the title buttons load, a saved game, the offerwall, the more-games
 * list and the scene events Tapjoy hears. Tests run one after another, since Session turns off
 * xUnit's parallel runs and sets PLAYER_PREFS for the whole process.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class ShopTests
{
	static Session title(string saved = "")
	{
		Session s = new Session(Session.returning + saved);
		s.run(Session.toTitle);
		return s;
	}

	/// <summary>
	/// Sets the billing answer before a purchase; the first test expects a purchase with no answer
	/// set to fail, and buyBtn_8 right after a paid purchase to fail again.
	/// </summary>
	void pay(Session s, string answer)
	{
		s.call("Billing", "answerWith", s.value("BillingResult", answer));
	}

	[Fact]
	public void theTitleShopShowsPricesAndAPurchaseFailsUnlessPaid()
	{
		Session s = title("coin=10\n");
		string shown = s.run("send TitleManager openShop\nshow shopPanel");
		Assert.Contains("buyBtn_1_cost \"$0.99\"", shown);
		Assert.Contains("buyBtn_6_cost \"$29.99\"", shown);
		Assert.DoesNotContain("packPanel", shown);
		Assert.DoesNotContain("btnPanel", s.run("show"));
		shown = s.run("send TitleManager setPack\nshow shopPanel");
		Assert.Contains("buyBtn_8_cost \"$5.99\"", shown);
		Assert.DoesNotContain("coinPanel", shown);
		// With the packs showing, the coin tab button is expected dimmed to grey 0.5.
		Assert.Contains("coinBtn [coinBtn (0.5, 0.5, 0.5, 1)]", shown);
		Assert.Contains("buyBtn_1_cost", s.run("send TitleManager setCoin\nshow shopPanel"));

		Assert.Contains("billing product_1: Failed", s.run("send TitleManager buyCoin buyBtn_1"));
		Assert.Contains("resultTxt \"PUCHASE\\nFAILED!!\\n\\nTRY AGAIN\"", s.run("show resultPanel"));
		Assert.Contains("shopPanel", s.run("escape\nshow"));
		Assert.Equal("", s.run("wait 2\nshow resultPanel"));
		// After the failed purchase, sending puchaseComplete by hand is expected to be refused, so
		// prefs still show coin=10.
		Assert.Contains("not sent: puchaseComplete", s.run("send TitleManager puchaseComplete"));
		Assert.Contains("coin=10\n", s.run("prefs"));

		pay(s, "Cancelled");
		Assert.Contains("PUCHASE\\nCANCEL!!", s.run("send TitleManager buyCoin buyBtn_2\nshow resultTxt"));
		pay(s, "Paid");
		s.run("wait 2\nsend TitleManager setPack\nsend TitleManager buyCoin buyBtn_7");
		Assert.Contains("PUCHASE\\nCOMPLETED!!", s.run("show resultTxt"));
		// Pack 7 takes coin from 10 to 510 and sets three items to 3; the test expects prefs in
		// ordinal key order, so addBall and coin lead the list with nothing between them.
		Assert.StartsWith("addBall=3\ncoin=510\n", s.run("prefs"));
		Assert.Contains("hpDown=3\npowerUp=3", s.run("prefs"));
		Assert.Contains("shopCoinTxt \"510\"", s.run("show shopCoinTxt"));
		Assert.Contains("billing product_8: Failed", s.run("wait 2\nsend TitleManager buyCoin buyBtn_8"));

		s.run("wait 2\nescape");
		Assert.Contains("coinCountTxt \"510\"", s.run("show"));
		Assert.DoesNotContain("shopPanel", s.run("send TitleManager openShop\nsend TitleManager closeShop\nshow"));
	}

	[Fact]
	public void theShopInsideAStageAndTheDoubleChance()
	{
		Session s = new Session(Session.returning + "coin=5\n");
		s.run(Session.toStage(2) + "\nsend GameManager shopOpen");
		Assert.Contains("buyBtn_3_cost \"$3.99\"", s.run("show shopPanel"));
		pay(s, "Paid");
		s.run("send GameManager buyCoin buyBtn_3");
		// buyBtn_3 inside a stage takes coin from 5 to 1155, which is 1150 more.
		Assert.Contains("coin=1155", s.run("prefs"));
		Assert.Contains("not sent: puchaseComplete", s.run("send GameManager puchaseComplete"));
		Assert.Contains("shopCoinTxt \"1155\"", s.run("show shopCoinTxt"));
		s.run("wait 2\nescape");
		Assert.DoesNotContain("shopPanel", s.run("show"));

		pay(s, "Paid");
		Assert.Contains("billing product_9: Paid", s.run("send GameManager buyDoubleChance"));
		// The double chance adds another 2300, from 1155 to 3455, and buyDouble=1 sorts straight
		// before coin.
		Assert.Contains("buyDouble=1\ncoin=3455", s.run("prefs"));
	}

	[Fact]
	public void battleSignsInFirstAndTheOtherModesLoadTheirScenes()
	{
		Session s = title();
		Assert.Contains("google play sign-in", s.run("send TitleManager goBattle"));
		// The first tap only asks for sign-in, so nothing printed after sign-in may name a scene;
		// the second tap loads MULTI.
		Assert.DoesNotContain("scene", s.output.Substring(s.output.IndexOf("sign-in")));
		Assert.Contains("scene MULTI", s.run("send TitleManager goBattle"));
		Assert.DoesNotContain("TitleManager", s.run("show"));

		Assert.Contains("scene CLASSIC", title().run("send TitleManager goAcade"));
		Assert.Contains("scene ONESHOT", title().run("send TitleManager oneShotGame"));
	}

	[Fact]
	public void rankAchievementsAndTheAchievementOfStageTen()
	{
		Session s = new Session(Session.returning);
		s.run(Session.toTitle);
		Assert.Contains("google play leaderboards", s.run("send TitleManager showRank"));
		Assert.Contains("google play achievements: \n", s.run("send TitleManager showAchive"));

		s.run("send TitleManager goStage\nsend SelectStagePanel setStage 10\n" + Session.shoot + "\nhit 5 0\nland\nwait 2");
		Assert.Contains("google play achievement unlocked achievement_0", s.output);
		// Nothing printed from the win sound onward may contain ad banner 2.
		Assert.DoesNotContain("ad banner 2", s.output.Substring(s.output.IndexOf("snd_win")));
		s.run("escape\nescape\nwait 1");
		Assert.Contains("google play achievements: achievement_0\n", s.run("send TitleManager showAchive"));
	}

	[Fact]
	public void aSavedGameBringsTheSavedProgressBack()
	{
		Session s = title("coin=300\nstar_2=2\nhpDown=4\nmultiPoint=4\n");
		Assert.Contains("saved game written", s.run("send TitleManager gameSave"));
		pay(s, "Paid");
		// Between save and load, a paid buyBtn_1 takes coin from 300 to 600, the sound is toggled
		// and multiPoint is set to 9, which gives gameLoad three changes to undo.
		s.run("send TitleManager openShop\nsend TitleManager buyCoin buyBtn_1\nwait 2\nsend TitleManager closeShop\nsend TitleManager openOption\nsend TitleManager setSound");
		s.call("UnityEngine.PlayerPrefs", "SetInt", "multiPoint", 9);
		Assert.Contains("coin=600", s.run("prefs"));

		string shown = s.run("send TitleManager gameLoad\nshow TitleManager");
		Assert.Contains("coinCountTxt \"300\"", shown);
		Assert.Contains("multiPointTxt \"4\"", shown);
		Assert.Contains("sndImg [buttonicon_sound_01", shown);
		Assert.Contains("coin=300", s.run("prefs"));
		Assert.Equal(4, s.get("Vars", "hpDown"));
		Assert.Equal(2, s.get("Vars", "starCount"));
	}

	[Fact]
	public void theOfferwallButtonWaitsForContentAndEarnedCurrencyReachesTheCoins()
	{
		Session s = title("coin=7\n");
		Assert.Contains("offerwall content requested", s.output);
		Assert.Contains("tapjoyBtn [tapjoyBtn (1, 1, 1, 1)] button", s.run("show tapjoyBtn"));
		Assert.Contains("offerwall shown", s.run("send TitleManager showTapjoy"));

		// Before the offerwall reports any currency, an earned message is refused; reportEarned 40
		// then raises coin=7 to 47 within 0.1 seconds of waiting.
		Assert.Contains("not sent: earned", s.run("send NativeManager earned 500"));
		s.call("TapjoyUnity.Offerwall", "reportEarned", 40);
		Assert.Contains("coinCountTxt \"47\"", s.run("wait 0.1\nshow coinCountTxt"));
		Assert.Contains("coin=47", s.run("prefs"));
	}

	[Fact]
	public void withoutContentTheOfferwallButtonIsDimAndTakesNoTaps()
	{
		Session s = title();
		// With offerwallReady cleared, the button is expected to fade to alpha 0.3 within 0.1
		// seconds.
		s.type("Vars").GetField("offerwallReady").SetValue(null, false);
		Assert.Contains("tapjoyBtn [tapjoyBtn (1, 1, 1, 0.3)]\n", s.run("wait 0.1\nshow tapjoyBtn"));
	}

	[Fact]
	public void moreGamesListsTheOtherGamesAndGreysOnlyThoseInstalled()
	{
		Session s = new Session();
		string shown = s.run("show gamePanel");
		// Takes each slot's sprite name, in slot order, from lines such as slot1 [name.
		string[] sprites = Regex.Matches(shown, "slot\\d \\[(\\w+)").Select(m => m.Groups[1].Value).ToArray();
		// the ids behind the slots, in slot order
		dynamic more = s.call("UnityEngine.Object", "FindObjectOfType", s.type("MoreManager"));
		System.Collections.Generic.List<string> ids = (System.Collections.Generic.List<string>)s.type("MoreManager").GetField("appname", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(more);
		Assert.DoesNotContain(s.get("UnityEngine.Application", "identifier"), ids);
		Assert.Equal(19, ids.Count);
		// The first eight ids fill the slots, and each slot's sprite is the third dotted part of
		// its id, so an id a.b.game shows the sprite game.
		Assert.Equal(ids.Take(8).Select(id => id.Split('.')[2]), sprites);
		Assert.Equal(sprites.Contains("tetris2") || sprites.Contains("newbricks2"), shown.Contains("hot [hot"));

		// a slot's id with a 2 after it is another game: only the second slot is installed
		s.run("send MoreManager getGames " + ids[0] + "2," + ids[1]);
		shown = s.run("show gamePanel");
		// ids[0] followed by 2 differs from ids[0], so slot1 stays white while slot2 is expected
		// greyed to 0.4 with a get marker and no longer takes clicks.
		Assert.Contains("slot1 [" + sprites[0] + " (1, 1, 1, 1)]", shown);
		Assert.Contains("slot2 [" + sprites[1] + " (0.4, 0.4, 0.4, 1)] button\n    get [get (1, 1, 1, 1)]\n", shown);
		Assert.Contains("not sent: that button is switched off", s.run("send MoreManager btnClick slot2"));

		shown = s.run("send MoreManager btnClick slot3");
		Assert.Contains("open market://details?id=" + ids[2], shown);
		Assert.Contains("analytics event GET / " + sprites[2], shown);
		Assert.Contains("open https://play.google.com/store/apps/dev?id=DEVELOPER_ID", s.run("send MoreManager more"));
		Assert.Contains("scene TITLE", s.run("send MoreManager next"));
	}

	[Fact]
	public void tapjoyHearsEachSceneChangeOnceHoweverOftenItWakes()
	{
		Session s = new Session();
		s.run(Session.toTitle);
		// LoadScene only marks the scene as pending; the wait runs a frame, and the frame loads
		// the scene at its end.
		s.call("UnityEngine.SceneManagement.SceneManager", "LoadScene", 0);
		s.run("wait 0.1\n" + Session.toTitle);
		// Two visits to the title print the loaded-and-changed pair twice, yet the binding is
		// expected to install once.
		Assert.Single(Regex.Matches(s.output, "tapjoy binding installed"));
		Assert.Equal(2, Regex.Matches(s.output, "tapjoy scene loaded TITLE\ntapjoy scene changed MORE -> TITLE\n").Count);
		Assert.Single(Regex.Matches(s.output, "tapjoy scene changed TITLE -> MORE\n"));
		// Engine.loadNow fires sceneUnloaded before it prints the scene name, then sceneLoaded and
		// activeSceneChanged after building, which fixes the order of these lines.
		Assert.Contains("tapjoy scene unloaded TITLE\nscene MORE", s.output);
		Assert.Contains("tapjoy scene changed TITLE -> MORE\ntapjoy scenes MORE, active MORE\n", s.output);
		Assert.Contains("offerwall content requested\ntapjoy user id \"\"\n", s.output);
	}

	[Fact]
	public void shareAndMoreGamesPrintWhatTheyOpen()
	{
		Session s = title();
		string shown = s.run("send TitleManager moreGame");
		Assert.Contains("open https://play.google.com/store/apps/dev?id=0000000000000000000", shown);
		Assert.Contains("analytics event moreGame / 1 / 1 / 1", shown);
		shown = s.run("send TitleManager goStage\nsend SelectStagePanel setStage 1\nsend GameManager share");
		Assert.Contains("analytics view STAGE", shown);
		Assert.Contains("share ", shown);
		Assert.Contains("details?id=" + s.get("UnityEngine.Application", "identifier"), shown);
	}
}
