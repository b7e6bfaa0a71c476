using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : Singleton<ObjectPool>
{
	List<GameObject> balls;

	public void init()
	{
		balls = new List<GameObject>();
	}

	public GameObject popBall()
	{
		// A stage start or an undo destroys every child of gamePanel, pooled balls too.
		balls.RemoveAll(b => b == null);

		GameObject ball = balls.Find(b => !b.activeSelf);
		if (ball == null)
		{
			ball = NGUITools.AddChild(Vars.gameManager.gamePanel, Vars.gameManager.ballPrefab);
			balls.Add(ball);
		}
		ball.SetActive(true);
		return ball;
	}
}
