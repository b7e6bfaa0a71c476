/*
 * Draws the in-game star gauge. set() places three markers from the level's thresholds, getScore
 * lights the markers and fills the bar, and getStar turns a score into 0 to 3 stars.
 */
using UnityEngine;

public class StarObj : MonoBehaviour 
{
	public UISprite starImg_1;
	public UISprite starImg_2;
	public UISprite starImg_3;

	public UISprite fillGuage;

	int score = 0;

	
	
	public void set()
	{
		score = 0;
		fillGuage.fillAmount = 0;
		
		starImg_1.color = Color.gray;
		starImg_2.color = Color.gray;
		starImg_3.color = Color.gray;

		// Maps a threshold onto the 234-wide gauge centred at 0; star_1 at 100 with star_3 at 300
		// gives 78-117, so x is -39.
		float pos_1 = (float)Levels.Instance.star_1 / Levels.Instance.star_3 * 234 - 117;
		starImg_1.transform.localPosition = new Vector3(pos_1,32,0);

		
		float pos_2 = (float)Levels.Instance.star_2 / Levels.Instance.star_3 * 234 - 117;
		starImg_2.transform.localPosition = new Vector3(pos_2,32,0);

		starImg_3.transform.localPosition = new Vector3(117,32,0);
	}

	public void getScore(int _score)
	{
		if(score < Levels.Instance.star_1 && _score >= Levels.Instance.star_1)
			starImg_1.color = Color.white;
			
		if( score <  Levels.Instance.star_2 && _score >=  Levels.Instance.star_2)
			starImg_2.color = Color.white;
			
		if( score <  Levels.Instance.star_3 && _score >=  Levels.Instance.star_3)
			starImg_3.color = Color.white;

		// The fill is the fraction of the top threshold, so a score of 150 out of 300 fills half
		// the bar.
		fillGuage.fillAmount = (float)_score / Levels.Instance.star_3;
	}

	public int getStar(int score)
	{
		if(score >= Levels.Instance.star_3)
			return 3;
		else if(score >= Levels.Instance.star_2)
			return 2;
		else if(score >= Levels.Instance.star_1)
			return 1;
		return 0;
	}
}
