/*
 * Connects the game to the platform plug-ins and keeps itself across scene loads. It routes
 * offerwall callbacks into Vars and turns a billing result into a puchaseComplete, puchaseCancel
 * or puchaseFailed message on the object that asked. It also copies saved progress to and from the
 * Google Play saved game as key=value pairs.
 */
using UnityEngine;
using TapjoyUnity;

public class NativeManager : Singleton<NativeManager>
{
	// the progress that LoadVars reads back, besides the stars
	static string[] saveKeys = {"coin", "hpDown", "addBall", "powerUp", "undo", "colorNum", "snd", "multiPoint", "classicBest"};

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		Offerwall.contentReady = contentReady;
		Offerwall.earned = earned;
	}

	void Start()
	{
		Offerwall.requestContent();
	}

	void contentReady()
	{
		Vars.offerwallReady = true;
	}

	void earned(int amount)
	{
		// Earned amounts add up in Vars.getCurrency.
		Vars.getCurrency += amount;
	}

	public void Puchase(int idx, GameObject target)
	{
		Billing.purchase("product_" + idx, result =>
		{
			if (result == BillingResult.Paid)
				target.SendMessage("puchaseComplete");
			else if (result == BillingResult.Cancelled)
				target.SendMessage("puchaseCancel");
			else
				target.SendMessage("puchaseFailed");
		});
	}

	public void openLeaderBoard()
	{
		GooglePlayManager.Instance.showLeaderBoards();
	}

	public void openAchivement()
	{
		GooglePlayManager.Instance.showAchievements();
	}

	public void achivementComplete(int n)
	{
		GooglePlayManager.Instance.unlockAchievement("achievement_" + n);
	}

	public void gameSave()
	{
		// For example, the result reads "coin=5;hpDown=0;...;star_1=3;...;star_20=0;" when
		// maxStage is 20.
		string data = "";
		foreach (string key in saveKeys)
			data += key + "=" + PlayerPrefs.GetInt(key) + ";";
		for (int i = 1; i <= Vars.maxStage; i++)
			data += "star_" + i + "=" + PlayerPrefs.GetInt("star_" + i) + ";";
		GooglePlayManager.Instance.saveGame(data);
	}

	public void gameLoad()
	{
		string data = GooglePlayManager.Instance.loadGame();
		if (data == null)
			return;

		// Empty entries are dropped, so the trailing ';' is harmless; afterwards Init reloads Vars
		// so that the loaded values take effect.
		foreach (string pair in data.Split(';', System.StringSplitOptions.RemoveEmptyEntries))
		{
			string[] kv = pair.Split('=');
			PlayerPrefs.SetInt(kv[0], int.Parse(kv[1]));
		}
		PlayerPrefs.Save();
		LoadVars.Instance.Init();
	}

	public void showTapJoy(GameObject target)
	{
		Offerwall.showContent();
	}
}
