/*
 * Reads saved progress from PlayerPrefs into Vars, with absent keys read as 0, and keeps the star
 * total in step when a stage's result is saved.
 */
using UnityEngine;

public class LoadVars : Singleton<LoadVars>
{
	public void Init()
	{
		float rate = 16f / 9f;
		float ratio = (float)Screen.height / Screen.width;
		// For example, a 720 by 1280 screen gives ratio 1.778 and screenWid 1; a 720 by 1440
		// screen gives ratio 2 and screenWid 0.889.
		Vars.screenWid = rate / ratio;

		Vars.coin = PlayerPrefs.GetInt("coin");
		Vars.hpDown = PlayerPrefs.GetInt("hpDown");
		Vars.addBall = PlayerPrefs.GetInt("addBall");
		Vars.powerUp = PlayerPrefs.GetInt("powerUp");
		Vars.undo = PlayerPrefs.GetInt("undo");
		Vars.snd = PlayerPrefs.GetInt("snd");
		Vars.colorNum = PlayerPrefs.GetInt("colorNum");
		Vars.multiPoint = PlayerPrefs.GetInt("multiPoint");
		Vars.classicBest = PlayerPrefs.GetInt("classicBest");

		Vars.starArr = new int[Vars.maxStage];
		Vars.starCount = 0;
		for (int i = 0; i < Vars.maxStage; i++)
		{
			Vars.starArr[i] = PlayerPrefs.GetInt("star_" + (i + 1));
			Vars.starCount += Vars.starArr[i];
		}
	}

	public void saveStar(int star)
	{
		// selectStage counts from 1. Only a better star result is stored, but starCount is summed
		// again either way.
		if (star > Vars.starArr[Vars.selectStage - 1])
		{
			Vars.starArr[Vars.selectStage - 1] = star;
			PlayerPrefs.SetInt("star_" + Vars.selectStage, star);
		}

		Vars.starCount = 0;
		for (int i = 0; i < Vars.starArr.Length; i++)
			Vars.starCount += Vars.starArr[i];
		PlayerPrefs.Save();
	}

	public void useCoin()
	{
		PlayerPrefs.Save();
	}
}
