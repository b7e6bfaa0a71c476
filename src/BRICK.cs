/*
 * Stands for one grid cell's brick: it holds the brick's hp, type and grid position and shows its
 * hp as a number and a colour. A solid brick loses Vars.power hp on each collision, while item
 * types act when a ball passes through their trigger. At 0 hp the brick goes to
 * GameManager.removeBrick.
 */
using UnityEngine;

public class BRICK : MonoBehaviour
{
	public int x;
	public int y;
	public int hp;
	public int type;
	public UILabel hpTxt;
	public Animation brickAnim;
	public bool isUsed = false;
	public bool isOpen = false;

	bool isItem
	{
		// Types 11 to 19 are items: triggers that show no hp.
		get { return type > 10 && type < 20; }
	}

	public void setHp(int _hp)
	{
		hp = _hp;
		hpTxt.text = hp.ToString();
	}

	// 23 and 27 are the undo data's open 22 and 26.
	public void setItem(int _type)
	{
		// For example, setItem(27) stores type 26, and because 26 differs from 27 it then calls
		// setOpen, which sets the sprite to "brick_26_open".
		type = (_type == 23 || _type == 27) ? _type - 1 : _type;
		GetComponent<UISprite>().spriteName = "brick_" + type;
		GetComponent<Collider2D>().isTrigger = isItem;
		// Type 25 also hides its hp, and remove gives it no damage.
		hpTxt.enabled = !isItem && type != 25;
		if (type != _type)
			setOpen();
	}

	public void setColor()
	{
		Color min = ColorManager.minColor[Vars.colorNum];
		Color step = ColorManager.stepColor;
		// Each channel rises in step with hp from the theme's minimum colour, so hp 0 gives
		// exactly minColor[colorNum].
		GetComponent<UISprite>().color = new Color(min.r + step.r * hp, min.g + step.g * hp, min.b + step.b * hp, 1);
	}

	public void setOpen()
	{
		isOpen = true;
		GetComponent<UISprite>().spriteName = "brick_" + type + "_open";
	}

	public void move()
	{
		transform.localPosition = transform.localPosition + new Vector3(0, -65, 0);
	}

	public void remove(int damage)
	{
		// items and walls take no damage; a broken brick is already on its way out
		if (isItem || type == 25 || hp <= 0)
			return;

		hp -= damage;
		hpTxt.text = hp.ToString();
		setColor();

		if (hp <= 0)
		{
			// An open type 22 gives a ball before it is removed.
			if (type == 22 && isOpen)
				Vars.gameManager.addBall(gameObject);
			Vars.gameManager.removeBrick(gameObject);
		}
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		// An open type 26 calls bomb with its grid position and takes no damage itself.
		if (type == 26 && isOpen)
			Vars.gameManager.bomb(x, y);
		else
			remove(Vars.power);
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		if (type == 14)
		{
			AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_hole"));
			coll.GetComponent<BallScript>().stop();
			Vars.gameManager.inHole(coll.gameObject);
			return;
		}

		// a +1 gives one ball, to the first ball that passes it
		if (type == 11 && !isUsed)
		{
			Vars.gameManager.addBall(gameObject);
		}
		else if (type == 12)
		{
			AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_lazer"));
			Vars.gameManager.Lazer_V(y);
		}
		else if (type == 13)
		{
			AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_lazer"));
			Vars.gameManager.Lazer_H(x);
		}
		// Any trigger type other than 14 is marked used here, including those that did nothing.
		isUsed = true;
	}
}
