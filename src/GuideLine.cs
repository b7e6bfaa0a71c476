/*
 * Aim line: it is shown or hidden by activating its object and is moved to x and turned, with an
 * angle of 90 leaving it unrotated.
 */
using UnityEngine;

public class GuideLine : MonoBehaviour
{
	public void checkShow()
	{
		gameObject.SetActive(true);
	}

	public void checkHide()
	{
		gameObject.SetActive(false);
	}

	public void setAngle(float angle, float x)
	{
		transform.localPosition = new Vector3(x, transform.localPosition.y, 0);
		transform.localEulerAngles = new Vector3(0, 0, angle - 90);
	}
}
