/*
 * Slides an object from where it stands to a given local position over 0.3 s, then adds a ball and
 * destroys itself.
 */
using UnityEngine;

public class AddBallObj : MonoBehaviour
{
	void getMove(Vector3 pos)
	{
		TweenPosition tween = gameObject.AddComponent<TweenPosition>();
		tween.from = transform.localPosition;
		tween.to = pos;
		tween.duration = 0.3f;
		Invoke("arrive", 0.3f);
	}

	void arrive()
	{
		Vars.gameManager.ballAdd();
		Destroy(gameObject);
	}
}
