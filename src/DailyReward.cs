/*
 * Grants one of seven daily rewards, chosen by the day index saved under the "daily" PlayerPrefs
 * key, and saves the changed Vars counter too. It then highlights every day up to today, moves the
 * check marker, and saves the next index.
 */
using UnityEngine;

public class DailyReward : MonoBehaviour {
	public GameObject [] objs = new GameObject[7];

	public GameObject check;

	public void showReward(){
		for(int i = 0 ; i < objs.Length ; i ++){
			objs[i].GetComponent<UISprite>().alpha = .6f;
		}

		// A missing key reads as 0, so the first claim gives the day-0 reward.
		int dNum = PlayerPrefs.GetInt("daily");

		if(dNum == 0){
			Vars.hpDown ++;
			PlayerPrefs.SetInt ("hpDown", Vars.hpDown);
		}else if(dNum == 1){
			Vars.addBall++;
			PlayerPrefs.SetInt ("addBall", Vars.addBall);
		}else if(dNum == 2){
			Vars.powerUp++;
			PlayerPrefs.SetInt ("powerUp", Vars.powerUp);
		}else if(dNum == 3){
			Vars.coin +=100;
			PlayerPrefs.SetInt ("coin", Vars.coin);
		}else if(dNum == 4){
			Vars.hpDown +=2;
			PlayerPrefs.SetInt ("hpDown", Vars.hpDown);
		}else if(dNum == 5){
			Vars.powerUp ++;
			PlayerPrefs.SetInt ("powerUp", Vars.powerUp);
			Vars.addBall ++;
			PlayerPrefs.SetInt ("addBall", Vars.addBall);
		}else if(dNum == 6){
			Vars.coin += 300;
			PlayerPrefs.SetInt ("coin", Vars.coin);
		}

		check.transform.localPosition = objs[dNum].transform.localPosition;

		for(int i = 0 ; i <= dNum ; i ++){
			objs[i].GetComponent<UISprite>().alpha = 1;
			objs[i].GetComponent<UISprite>().color = new Color(0, 1, 1, 1);
		}

		// After day 6 the index wraps back to 0, starting the seven-day cycle again.
		dNum ++;
		if(dNum == 7){
			dNum = 0;
		}

		PlayerPrefs.SetInt ("daily", dNum);
	}
}
