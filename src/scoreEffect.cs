/*
 * Shows a score label tinted with ColorManager.minColor at index Vars.colorNum.
 */
using UnityEngine;

public class scoreEffect : MonoBehaviour 
{
	public UILabel txt;

	public void setScore(int score)
	{
		txt.text = score.ToString();
		txt.color = ColorManager.minColor[Vars.colorNum];
	}
	
}
