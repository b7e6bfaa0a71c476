using UnityEngine;

public class TriggerEnter : MonoBehaviour 
{
	public int triggerType = 0;
	
	
	void OnTriggerEnter2D(Collider2D colla) 
	{
		if(triggerType == 1)
		{
			colla.SendMessage("triggerTop");
		}else if(triggerType == 2)
		{
			colla.SendMessage("triggerSide");
		}
	}
}
