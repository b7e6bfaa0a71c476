// Stands in for the NGUI interface library: widgets hold what they would draw (a sprite is only its
// name and colour), AddChild clones a prefab under a parent, and the two tweens move their object.
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public string spriteName;
	public Color color = Color.white;
	public float fillAmount = 1;
	public int height;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	// Sizes the sprite to its picture; there are no pictures here.
	public void MakePixelPerfect()
	{
	}
}

public class UILabel : MonoBehaviour
{
	public enum Effect { None, Outline8 }

	public string text = "";
	public Color color = Color.white;
	public int fontSize;
	public Effect effectStyle;
	public Color effectColor;
	public Vector2 effectDistance;
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		go.transform.SetParent(parent.transform);
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		return go;
	}
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;

	void Update()
	{
		transform.localPosition = target;
		enabled = false;
	}
}

public class TweenPosition : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	public float duration = 1;
	float elapsed;

	void Update()
	{
		elapsed += Time.deltaTime;
		float k = Mathf.Clamp(elapsed / duration, 0, 1);
		transform.localPosition = from + (to - from) * k;
		if (k >= 1)
			enabled = false;
	}
}

public class UIButtonMessage : MonoBehaviour
{
}

public class UIButtonScale : MonoBehaviour
{
}
