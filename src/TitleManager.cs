/*
 * Runs the title screen: Start shows the main buttons, plus a daily reward when the date has
 * advanced. Update polls Escape, earned currency and offerwall readiness, and the button handlers
 * load scenes, toggle sound and open the shop, option and exit panels. Purchases go through
 * NativeManager with this object; the complete, failed and cancel handlers show a result that
 * closeResult clears after two seconds. Coins, item counts, the sound setting and the daily date
 * are saved to PlayerPrefs as they change.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using SA.Common.Pattern;

public class TitleManager : MonoBehaviour
{
	public GameObject btnPanel;
	public GameObject shopPanel;
	public GameObject dailyPanel;
	public GameObject exitPanel;
	public GameObject optionPanel;
	public GameObject bg;
	public GameObject tapjoyBtn;
	public UILabel shopCoinTxt;
	public UILabel starCountTxt;
	public UILabel multiPointTxt;
	public UILabel coinCountTxt;
	public UILabel classicScoreTxt;
	public UISprite sndImg;

	/// <summary>
	/// These flags record which overlay is open and steer Escape in Update; isPuchase blocks input
	/// while a purchase is pending.
	/// </summary>
	bool isShop = false;
	bool isPuchase = false;
	bool isDaily = false;
	bool isExit = false;
	bool isOption = false;
	
	/// <summary>
	/// The selected shop tab, 1 for coins and 2 for packs; it is not reset on close, so the shop
	/// reopens on the last tab.
	/// </summary>
	int shopType = 1;
	public GameObject coinPanel;
	public GameObject packPanel;
	public GameObject resultPanel;
	
	public UISprite coinBtn;
	public UISprite packBtn;
	public UILabel resultTxt;
	
	/// <summary>
	/// The product index parsed from the pressed button's name and used by puchaseComplete;
	/// closeResult clears it to 0.
	/// </summary>
	int buyIdx;

	void Awake()
	{
		// Loads the shared values only while the screen width is still zero, then stretches bg
		// horizontally to that width.
		if(Vars.screenWid == 0)
		{
			LoadVars.Instance.Init();
		}
		bg.transform.localScale = new Vector3(Vars.screenWid,1,1);
	}
	void Start()
	{
		btnPanel.SetActive(true);
		shopPanel.SetActive(false);
		dailyPanel.SetActive(false);
		exitPanel.SetActive(false);
		optionPanel.SetActive(false);

		checkDaily();
		showFigures();
	}

	// the coins, the sound setting and the figures that Vars holds
	void showFigures()
	{
		checkCoin();
		setSnd();
		
		starCountTxt.text = Vars.starCount.ToString();
		multiPointTxt.text = Vars.multiPoint.ToString();
		coinCountTxt.text = Vars.coin.ToString();
		classicScoreTxt.text = Vars.classicBest.ToString();
	}
	
	
	
	
	
	void Update()
	{
		// While a purchase result is pending, every Update step is skipped, including Escape,
		// currency pickup and the offerwall button.
		if(isPuchase)
			return;
			
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape closes the daily panel first, then the shop, then options; with none of them
			// open it toggles the exit panel.
			if(isDaily)
				closeDaily();
			else if(isShop)
				closeShop();
			else if(isOption)
				closeOption();
			else
				gameExit();
		}
		
		// Currency earned elsewhere is added once, saved and zeroed, so the next frame does not
		// add it again.
		if(Vars.getCurrency > 0)
		{
			Vars.coin += Vars.getCurrency;
			PlayerPrefs.SetInt("coin",Vars.coin);
			Vars.getCurrency = 0;
			checkCoin();
		}
		
		// The offerwall button is enabled and fully opaque only while Vars.offerwallReady is true;
		// otherwise it is dimmed to 0.3 alpha.
		if(Vars.offerwallReady)
		{
			tapjoyBtn.GetComponent<BoxCollider>().enabled = true;
			tapjoyBtn.GetComponent<UISprite>().alpha = 1;
		}
		else
		{
			tapjoyBtn.GetComponent<BoxCollider>().enabled = false;
			tapjoyBtn.GetComponent<UISprite>().alpha = 0.3f;
		}
	}
	
	void checkCoin()
	{
		shopCoinTxt.text = Vars.coin.ToString();
		coinCountTxt.text = Vars.coin.ToString();
	}
	
	void goStage()
	{
		AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"));
		SceneManager.LoadScene("STAGE");
	}
	
	void goAcade()
	{
		AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"));
		SceneManager.LoadScene("CLASSIC");
	}
	
	void goBattle()
	{
		AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"));
		// Without a connection this only starts connecting, so the player must press again to
		// reach the multiplayer scene.
		if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
		{
			SceneManager.LoadScene("MULTI");
		}
		else
		{
			GooglePlayConnection.Instance.Connect();
		}
	}
	
	void oneShotGame()
	{
		AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"));
		SceneManager.LoadScene("ONESHOT");
	}
	
	
	
	void setSnd()
	{
		// Vars.snd 0 shows icon _01, and any other value shows _02.
		if(Vars.snd == 0)
			sndImg.spriteName = "buttonicon_sound_01";
		else
			sndImg.spriteName = "buttonicon_sound_02";
			
	}
	void setSound()
	{
		AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"));
		// Flips the setting between 0 and 1, saves it, then refreshes the icon.
		if(Vars.snd == 0)
			Vars.snd = 1;
		else
			Vars.snd = 0;

		PlayerPrefs.SetInt("snd",Vars.snd);
		setSnd();
	}
	
	void showRank()
	{
		AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"));
		NativeManager.Instance.openLeaderBoard();
	}

	void showAchive()
	{
		AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"));
		NativeManager.Instance.openAchivement();
	}
	
	void openShop()
	{
		AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"));
		btnPanel.SetActive(false);
		shopPanel.SetActive(true);
		shopInit();
	}
	
	void openOption()
	{
		AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"));
		optionPanel.SetActive(true);
		isOption = true;
	}
	
	void closeOption()
	{
		AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"));
		optionPanel.SetActive(false);
		isOption = false;
	}
	
	
	
	void shopInit()
	{
		isShop = true;
		
		// GameObject.Find only sees active objects, so each tab's panel is activated before its
		// cost labels are looked up. The coin tab fills labels 1 to 6 from iapCost[0] to [5], and
		// the pack tab fills labels 7 and 8 from iapCost[6] and [7].
		if(shopType == 1)
		{
			coinBtn.color = Color.white;
			packBtn.color = Color.gray;
			
			coinPanel.SetActive(true);
			packPanel.SetActive(false);
		
			GameObject.Find("buyBtn_1_cost").GetComponent<UILabel>().text = Vars.iapCost[0];
			GameObject.Find("buyBtn_2_cost").GetComponent<UILabel>().text = Vars.iapCost[1];
			GameObject.Find("buyBtn_3_cost").GetComponent<UILabel>().text = Vars.iapCost[2];
			GameObject.Find("buyBtn_4_cost").GetComponent<UILabel>().text = Vars.iapCost[3];
			GameObject.Find("buyBtn_5_cost").GetComponent<UILabel>().text = Vars.iapCost[4];
			GameObject.Find("buyBtn_6_cost").GetComponent<UILabel>().text = Vars.iapCost[5];
		}
		else if(shopType == 2)
		{
			coinBtn.color = Color.gray;
			packBtn.color = Color.white;
			
			coinPanel.SetActive(false);
			packPanel.SetActive(true);
			
			GameObject.Find("buyBtn_7_cost").GetComponent<UILabel>().text = Vars.iapCost[6];
			GameObject.Find("buyBtn_8_cost").GetComponent<UILabel>().text = Vars.iapCost[7];
		}
		
		resultPanel.SetActive(false);
	}
	void setCoin()
	{
		// Pressing the tab already shown does nothing and plays no click sound.
		if(shopType == 1)
			return;
			
		AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"));
		shopType = 1;
		shopInit();
	}
	
	void setPack()
	{
		if(shopType == 2)
			return;
		AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"));
		shopType = 2;
		shopInit();
	}
	
	void closeShop()
	{
		AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"));
		isShop = false;
		btnPanel.SetActive(true);
		shopPanel.SetActive(false);
	}
	
	void buyCoin(GameObject obj)
	{
		AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"));
		// The single character at index 7 is the product number, so a name like buyBtn_3 gives 3.
		// A name shorter than 8 characters, or a non-digit at that index, throws.
		buyIdx = int.Parse(obj.name.Substring(7,1));
		// Set before the native call, so Update ignores input until closeResult runs.
		isPuchase = true;
		NativeManager.Instance.Puchase(buyIdx,gameObject);
	}
	
	//구매 완료시
	void puchaseComplete()
	{
		AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_shopResult"));
		Debug.Log(buyIdx + "  puchaseComplete");
		
		int addCoin = 0;
		
		// Indexes 1 to 6 grant coins only, 7 and 8 grant coins plus items, and any other index
		// adds nothing. For example, buyIdx 7 adds 500 coins and three each of addBall, hpDown and
		// powerUp.
		switch(buyIdx)
		{
			case 1 : addCoin = 300; break;
			case 2 : addCoin = 550; break;
			case 3 : addCoin = 1150; break;
			case 4 : addCoin = 3600; break;
			case 5 : addCoin = 6250; break;
			case 6 : addCoin = 15000; break;
			case 7 : addCoin = 500; break;
			case 8 : addCoin = 2000; break;
		}
		
		Vars.coin += addCoin;
		
		PlayerPrefs.SetInt("coin",Vars.coin);
		
		checkCoin();
		
		if(buyIdx == 7)
		{
			Vars.addBall += 3;
			Vars.hpDown += 3;
			Vars.powerUp += 3;
			PlayerPrefs.SetInt("hpDown",Vars.hpDown);
			PlayerPrefs.SetInt("powerUp",Vars.powerUp);
			PlayerPrefs.SetInt("addBall",Vars.addBall);
		}
		else if(buyIdx == 8)
		{
			Vars.addBall += 15;
			Vars.hpDown += 15;
			Vars.powerUp += 15;
			PlayerPrefs.SetInt("hpDown",Vars.hpDown);
			PlayerPrefs.SetInt("powerUp",Vars.powerUp);
			PlayerPrefs.SetInt("addBall",Vars.addBall);
		}
		resultPanel.SetActive(true);

		resultTxt.text = "PUCHASE\nCOMPLETED!!";
		// The result panel stays for two seconds, and isPuchase stays true until closeResult runs.
		Invoke("closeResult",2);
	}
	
	//구매 실패시
	void puchaseFailed()
	{
		AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_shopResult"));
		Debug.Log(buyIdx + "  puchaseFailed");

		resultPanel.SetActive(true);
		resultTxt.text = "PUCHASE\nFAILED!!\n\nTRY AGAIN";
		Invoke("closeResult",2);
	}
	
	//구매 취소시
	void puchaseCancel()
	{
		AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_shopResult"));
		Debug.Log(buyIdx + "  puchaseCancel");

		resultPanel.SetActive(true);
		resultTxt.text = "PUCHASE\nCANCEL!!";
		Invoke("closeResult",2);
	
		
	}
	
	
	//상점 메시지 창 닫아줌
	void closeResult()
	{
		resultPanel.SetActive(false);
		isPuchase = false;
		buyIdx = 0;
	}
	
	void checkDaily()
	{
		// The key is unset on the first run, so GetInt returns 0 and the reward shows at once.
		int day = PlayerPrefs.GetInt("day");
		
		if(day < 1)
		{
			string tempDate = System.DateTime.Now.ToString("yyMMdd");
			isDaily = true;
			day = int.Parse(tempDate);
			PlayerPrefs.SetInt("day",day);
			dailyPanel.SetActive(true);
			dailyPanel.SendMessage("showReward");
		}
		else
		{
			string tempDate = System.DateTime.Now.ToString("yyMMdd");
			
			
			// Today's yyMMdd string is read as a number, so a later day compares larger and the
			// reward shows once per new day.
			if(day < int.Parse(tempDate))
			{
				isDaily = true;
				day = int.Parse(tempDate);
				PlayerPrefs.SetInt("day",day);
				dailyPanel.SetActive(true);
				dailyPanel.SendMessage("showReward");
			}
		}
	}
	
	void closeDaily()
	{
		AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"));
		dailyPanel.SetActive(false);
		isDaily = false;
	}
	
	
	void gameExit()
	{
		// Escape toggles the exit panel, opening it when closed and closing it when open.
		if(isExit)
			exitCancel();
		else
			exit();
	}
	
	void exit()
	{
		AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"));
		isExit = true;
		exitPanel.SetActive(true);
		// Opening the exit panel switches to the second banner call, and exitCancel restores the
		// first.
		AdMobManager.Instance.bannerShow_2();
	}
	
	void exitCancel()
	{
		AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"));
		isExit = false;
		exitPanel.SetActive(false);
		AdMobManager.Instance.bannerShow_1();
	}
	void exitYes()
	{
		AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"));
		isExit = false;
		Application.Quit();
	}
	
	void exitNo()
	{
		exitCancel();
	}
	
	void moreGame()
	{
		AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"));
		Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
		
		// Logs the tap as a moreGame analytics event.
		AndroidGoogleAnalytics.Instance.SendEvent ("moreGame", "1", "1", 1);
	}
	
	
	void gameSave()
	{
		AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"));
		NativeManager.Instance.gameSave();
	}
	
	void gameLoad()
	{
		AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"));
		NativeManager.Instance.gameLoad();
		showFigures();
	}
	
	void showTapjoy()
	{
		NativeManager.Instance.showTapJoy(gameObject);
	}
}
