/*
 * Builds a cross-promotion panel of other games. Start scales the layout to the screen aspect,
 * copies the package ids into appname without the running app's own id, shuffles them, and labels
 * the first imgs.Length slots with sprites and badges. The slot order set in Start is shared by
 * getGames and btnClick, so both must run after Start. getGames greys out and disables slots whose
 * ids appear in an installed-apps list, and btnClick opens the store page for the clicked slot.
 * Starts, clicks and store opens are reported as analytics events.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class MoreManager : MonoBehaviour {

	public UISprite [] imgs;
	public UISprite [] getimgs;

	public GameObject closeBtn;
	public GameObject bg;

	public GameObject gamePanel;
	public GameObject btnPanel;

	string [] apps  = {"com.lormelin.blockpuzzle_1","com.lormelin.block_pop","com.lormelin.blockpuzzle2","com.lormelin.tetris",
		"com.lormelin.blockpuzzle4","com.lormelin.tetris2","com.lormelin.bricks","kr.lormelin.bb","com.lormelin.brick2",
		"com.lormelin.popblock","com.lormelin.bubble_pop","lormelin.banpick.stitch","com.lormelin.drawpuzzle","com.lormelin.hexa",
		"com.lormelin.jewelpuzzle_2","com.lormelin.maze","com.lormelin.mazerun","com.lormelin.monster2048","com.lormelin.snakeladder","com.lormelin.newbricks2"};

	List<string> appname = new List<string> ();


	// Use this for initialization
	void Awake () {



	}
	void Start () {

		//初始化前的判斷，用在app啟動
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.StartTracking();
		
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance. SetTrackerID("UA-00000000-0");
		//事件追踪(追踪一些会触发的事件，如点击一个按钮，玩家升级，玩家购买)
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("StartGame", "1", "1", 1);


		float rate = 16f/9f; //16:9  

		float ratio = (float)Screen.height/Screen.width;  
		// A 16:9 screen gives stretch 1, and taller screens give less: 720x1600 has ratio 2.22 and
		// stretch 0.8.
		float stretch = rate/ratio;

		// With 720x1600, stretch is about 0.8, so rightEdge = 360*0.8 = 288.
		float rightEdge = Screen.width/2*(720*stretch/Screen.width); // 720*stretch为调整后宽度，除以像素宽度得到缩放值  
		// Screen.height/2 is integer division, so for even heights this comes to 640 whatever the
		// resolution.
		float topEdge = Screen.height/2*(1280f/Screen.height);
		closeBtn.transform.localPosition = new Vector3(rightEdge,topEdge,0);
		bg.transform.localScale = new Vector3(stretch,1,1);

		//if 分辨率差異太大，縮小按鈕
		if(stretch < 0.9f)
		{
			// Only screens noticeably taller than 16:9 shrink the panels, so at stretch 0.8 both
			// panels are scaled to 80%.
			gamePanel.transform.localScale = new Vector3(stretch,stretch,1);
			btnPanel.transform.localScale = new Vector3(stretch,stretch,1);
		}

		for(int i = 0; i < apps.Length; i ++)
		{
			appname.Add (apps[i]);
		}


		// Removing the running app's own id keeps the panel from listing itself. From here on,
		// index i of appname matches slot i of imgs and getimgs.
		if(appname.Contains(Application.identifier))
		{
			appname.Remove(Application.identifier);
		}

		int a = 0;
		int b = 0;

		// Swaps two random positions once per entry. When a equals b, that pass leaves the list
		// unchanged.
		for (int j = 0; j < appname.Count; j++) {
			a = Random.Range (0, appname.Count);
			b = Random.Range (0, appname.Count);
			string s = appname [a];
			appname [a] = appname [b];
			appname [b] = s;
		}

		for(int i = 0; i < imgs.Length; i ++)
		{
			// Split('.')[2] takes the third dot-separated part, so "com.lormelin.tetris" gives
			// "tetris". An id with fewer than three parts throws; "kr.lormelin.bb" gives "bb".
			string s = appname[i].Split('.')[2];
			imgs[i].spriteName = s;
			getimgs[i].enabled = false;

			// Test order matters because "tetris" also matches "tetris2", so "tetris2" must be
			// checked first. Ids matching no branch leave the hot badge as the scene set it.
			if(s.Contains("brick2"))
			{
				imgs[i].transform.Find("hot").gameObject.SetActive(true);
				imgs[i].transform.Find("hot").GetComponent<UISprite>().spriteName = "best";
			}
			else if(s.Contains("tetris2"))
			{
				imgs[i].transform.Find("hot").gameObject.SetActive(true);
				imgs[i].transform.Find("hot").GetComponent<UISprite>().spriteName = "hot";
			}
			else if(s.Contains("tetris"))
			{
				imgs[i].transform.Find("hot").gameObject.SetActive(true);
				imgs[i].transform.Find("hot").GetComponent<UISprite>().spriteName = "best";
			}
			else if(s.Contains("newbricks2"))
			{
				imgs[i].transform.Find("hot").gameObject.SetActive(true);
				imgs[i].transform.Find("hot").GetComponent<UISprite>().spriteName = "hot";
			}
		}

		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass jc = new AndroidJavaClass ("com.lormelin.test.MainActivity");
			jc.CallStatic("loadApps");
		}else{

		}
			
	}

	/// <summary>
	/// Feeds getGames a fixed comma-separated id list in the same format getGames parses.
	/// </summary>
	void receiveList()
	{
		string installedApps = "com.lormelin.tetris,com.lormelin.blockpuzzle_1,com.lormelin.block_pop,com.lormelin.blockpuzzle4,com.lormelin.brick2,lormelin.banpick.stitch,com.lormelin.maze,com.lormelin.monster2048,";
		getGames(installedApps);
	}

	public void getGames(string installedApps)
	{
		Debug.Log (installedApps);
		// A trailing comma yields an empty last entry, which matches no id.
		string [] installed = installedApps.Split(',');
		for(int i = 0; i < imgs.Length; i++)	
		{
			// Whole ids only: "com.lormelin.tetris2" installed leaves "com.lormelin.tetris" as it is.
			if(System.Array.IndexOf(installed, appname[i]) >= 0)
			{
				imgs[i].GetComponent<UIButtonMessage>().enabled = false;
				imgs[i].GetComponent<UIButtonScale>().enabled = false;
				imgs[i].color = new Color(0.4f,0.4f,0.4f,1);
				getimgs[i].enabled = true;
				imgs[i].transform.Find("hot").gameObject.SetActive(false);
			}
		}
	}
	void btnClick(GameObject obj)
	{

		// Everything after the first four characters of the button's name is read as a 1-based
		// slot number. A tail of "3" selects appname[2], the id shown in imgs[2].
		int a = int.Parse(obj.name.Substring(4,obj.name.Length-4));
		
		string s = appname[a-1].Split('.')[2];
		
		Application.OpenURL("market://details?id="+appname[a-1]);
		
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("GET", s, "1", 1);
	}
	
	void more()
	{
		//點Back Image後，自動跳到開發者頁面
		Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("GET", "MoreGames", "1", 1);
	}

	void next()
	{
		SceneManager.LoadScene(1);
	}

}
