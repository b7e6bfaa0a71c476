/*
 * Relays 2D trigger entries to the other collider as triggerTop for type 1 or triggerSide for type
 * 2; any other type does nothing.
 */
using UnityEngine;

public class TriggerEnter : MonoBehaviour 
{
	public int triggerType = 0;
	
	
	void OnTriggerEnter2D(Collider2D other) 
	{
		if(triggerType == 1)
		{
			other.SendMessage("triggerTop");
		}else if(triggerType == 2)
		{
			other.SendMessage("triggerSide");
		}
	}
}
