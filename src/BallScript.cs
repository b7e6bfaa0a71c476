using UnityEngine;

public class BallScript : MonoBehaviour
{
	public float speed = 1500;

	Rigidbody2D rb;

	void Awake()
	{
		rb = GetComponent<Rigidbody2D>();
	}

	public void setVelocity(float angle)
	{
		rb.velocity = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad)) * speed;
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.name == "floor")
		{
			stop();
			Vars.gameManager.removeBall(gameObject);
			return;
		}
		AudioManager.Instance.PlayBounce(Vars.soundSource.getSnd("snd_bounce"), 0.3f);
	}

	public void stop()
	{
		rb.velocity = Vector2.zero;
	}

	// a landed ball joins the first one, then goes back to the pool
	public void move(Vector3 pos)
	{
		transform.localPosition = pos;
		remove();
	}

	public void callHome(Vector3 pos)
	{
		stop();
		transform.localPosition = pos;
		Invoke("arrive", 0.1f);
	}

	void arrive()
	{
		Vars.gameManager.removeBall(gameObject);
	}

	public void remove()
	{
		stop();
		CancelInvoke();
		gameObject.SetActive(false);
	}

	void triggerTop()
	{
		pushDown();
	}

	void triggerSide()
	{
		pushDown();
	}

	// a ball that runs along a wall gets a downward part so that it comes back
	void pushDown()
	{
		if (Mathf.Abs(rb.velocity.y) < speed * 0.1f)
			rb.velocity = new Vector2(rb.velocity.x, -speed * 0.1f);
	}
}
