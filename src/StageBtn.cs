/*
 * Shows one stage button as locked, current or played, with its star sprite, and reports clicks to
 * the object named SelectStagePanel.
 */
using UnityEngine;

public class StageBtn : MonoBehaviour 
{
	public UISprite img;
	public UISprite star;
	public UILabel stageTxt;
	public int stageNum;


	public void stageSet(int num,bool isLock,bool cur)
	{
		stageTxt.text = stageNum.ToString();
		if(isLock)
		{
			img.spriteName = "stage_03";
			// Removing the collider stops clicks on locked stages, while test mode keeps them
			// playable.
			if(!Vars.isTest)
				Destroy(GetComponent<BoxCollider>());
		}
		else
		{
			if(cur)
			{
				img.spriteName = "stage_02";
				
				stageTxt.color = Color.white;
				stageTxt.fontSize = 47;
				
				stageTxt.transform.localPosition = new Vector3(0,-14,0);
				stageTxt.effectStyle = UILabel.Effect.Outline8;
				stageTxt.effectColor = Color.black;
				stageTxt.effectDistance = new Vector2(3,3);
			}
			else
				img.spriteName = "stage_01";
		}
		
		// num picks the star sprite, so 2 shows star_2; zero or less hides the star.
		if(num > 0)
		{
			star.enabled = true;
			star.spriteName = "star_" + num.ToString();
			star.MakePixelPerfect();
		}
		else
		{
			star.enabled = false;
		}
	}
	
	void btnClick()
	{
		GameObject.Find("SelectStagePanel").SendMessage("setStage",stageNum);
	}
}
