/*
 * Builds the game's four scenes in code. register pairs each build index and name with a builder
 * method. Each builder lays out a tree of named objects from the add, sprite and label helpers and
 * attaches the game scripts to it. It then calls wire last, so that every name a script's field
 * may refer to already exists when fields are filled. Prefabs are built the same way, under an
 * inactive root, so the search in wire reaches them too.
 */
using System;
using System.Reflection;
using TapjoyUnity.Internal;
using UnityEngine;

// The scenes the scripts load, made in code with the objects, names and components that the
// scripts reference or find, and wired to their public fields as the editor would.
static class Scenes
{
	/// <summary>
	/// The indices are the ones SceneManager.LoadScene takes; Program loads index 0 first, so MORE
	/// is the first scene built.
	/// </summary>
	public static void register()
	{
		Engine.addScene(0, "MORE", more);
		Engine.addScene(1, "TITLE", title);
		Engine.addScene(2, "STAGE", stage);
		Engine.addScene(3, "GAME", game);
	}

	/// <summary>
	/// A null parent makes the object a scene root, which is what Engine.roots later lists;
	/// components are added in the order given.
	/// </summary>
	static GameObject add(GameObject parent, string name, params Type[] types)
	{
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent?.transform);
		foreach (Type t in types)
			g.AddComponent(t);
		return g;
	}

	/// <summary>
	/// The sprite's name equals its object's name, so show prints a line such as "closeBtn
	/// [closeBtn ...]".
	/// </summary>
	static GameObject sprite(GameObject parent, string name, params Type[] types)
	{
		GameObject g = add(parent, name, types);
		g.AddComponent<UISprite>().spriteName = name;
		return g;
	}

	static GameObject label(GameObject parent, string name)
	{
		return add(parent, name, typeof(UILabel));
	}

	// Prefabs wait under an inactive object, as assets that nothing updates.
	static GameObject prefabs()
	{
		// Each call makes a new root named "prefabs"; stage and game call it once each, so a scene
		// has at most one.
		GameObject g = add(null, "prefabs");
		g.SetActive(false);
		return g;
	}

	/// <summary>
	/// Searches depth first, the object itself before its children, and returns the first match, so
	/// of two objects with the same name only the earlier one in the tree is ever found.
	/// </summary>
	static GameObject find(Transform t, string name)
	{
		if (t.gameObject.name == name)
			return t.gameObject;
		foreach (Transform child in t)
			if (find(child, name) is GameObject g)
				return g;
		return null;
	}

	// Each empty public field of a script gets the object of its name, first in the script's own
	// tree, then in the scene, or else the component of its type on the script's own object; a
	// sound clip is named after its field.
	static void wire()
	{
		// The true argument includes scripts on inactive objects, so prefab scripts under the
		// inactive "prefabs" root are wired as well.
		foreach (GameObject root in Engine.roots())
			foreach (MonoBehaviour m in root.GetComponentsInChildren<MonoBehaviour>(true))
				foreach (FieldInfo f in m.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					// Fields whose type is not a Unity object are skipped, and so are arrays such
					// as MoreManager.imgs or GameManager.popEffect, which the builders fill by
					// hand; fields already set are also left alone.
					if (!typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) || (f.GetValue(m) as UnityEngine.Object) != null)
						continue;
					// Looking in the script's own tree first lets each brick prefab's BRICK.hpTxt
					// reach its own "hpTxt" child rather than that of the first brick in the
					// scene.
					GameObject g = find(m.transform, f.Name);
					// The ??= keeps the first match, so once one root has the name, later roots
					// are not used.
					foreach (GameObject r in Engine.roots())
						g ??= find(r.transform, f.Name);
					// A sound clip is made fresh from the field's name whether or not an object of
					// that name was found.
					if (f.FieldType == typeof(AudioClip))
						f.SetValue(m, new AudioClip { name = f.Name });
					else if (f.FieldType == typeof(GameObject))
						f.SetValue(m, g);
					else
						f.SetValue(m, (g ?? m.gameObject).GetComponent(f.FieldType));
				}
	}

	static void more()
	{
		// These three roots are made only in this scene; NativeManager keeps itself across later
		// loads with DontDestroyOnLoad.
		add(null, "SoundSource", typeof(SoundSource));
		add(null, "TapjoyUnityInit", typeof(TapjoyUnityInit));
		add(null, "NativeManager", typeof(NativeManager));
		GameObject root = add(null, "MoreManager");
		sprite(root, "bg");
		sprite(root, "closeBtn");
		add(root, "btnPanel");
		GameObject panel = add(root, "gamePanel");
		// MoreManager is added after its children exist, and its two arrays are filled by hand,
		// since wire leaves arrays alone.
		MoreManager more = root.AddComponent<MoreManager>();
		more.imgs = new UISprite[8];
		more.getimgs = new UISprite[8];
		for (int i = 0; i < 8; i++)
		{
			// Each slot has both a BoxCollider and a UIButtonMessage, so Program's send command
			// refuses a tap on it while either one is disabled.
			GameObject slot = sprite(panel, "slot" + (i + 1), typeof(BoxCollider), typeof(UIButtonMessage), typeof(UIButtonScale));
			// "hot" starts inactive, so show leaves it out until a script activates it.
			sprite(slot, "hot").SetActive(false);
			more.imgs[i] = slot.GetComponent<UISprite>();
			more.getimgs[i] = sprite(slot, "get").GetComponent<UISprite>();
		}
		wire();
	}

	/// <summary>
	/// Buy buttons 1 to 6 go under coinPanel and 7 and 8 under packPanel, each with a cost label
	/// named "buyBtn_N_cost". The result panel's name is passed in because the game scene already
	/// has its own "resultPanel", and find returns only the first of two objects with the same
	/// name.
	/// </summary>
	static void shop(GameObject parent, string resultPanel)
	{
		GameObject panel = add(parent, "shopPanel");
		label(panel, "shopCoinTxt");
		sprite(panel, "coinBtn");
		sprite(panel, "packBtn");
		GameObject coins = add(panel, "coinPanel");
		GameObject packs = add(panel, "packPanel");
		for (int i = 1; i <= 8; i++)
			label(sprite(i <= 6 ? coins : packs, "buyBtn_" + i, typeof(BoxCollider)), "buyBtn_" + i + "_cost");
		label(add(panel, resultPanel), "resultTxt");
	}

	static void title()
	{
		GameObject root = add(null, "TitleManager");
		sprite(root, "bg");
		GameObject buttons = add(root, "btnPanel");
		foreach (string name in new[] { "starCountTxt", "multiPointTxt", "coinCountTxt", "classicScoreTxt" })
			label(buttons, name);
		// The enabled BoxCollider makes show mark this object as a button.
		sprite(buttons, "tapjoyBtn", typeof(BoxCollider));
		sprite(add(root, "optionPanel"), "sndImg");
		add(root, "exitPanel");
		GameObject daily = sprite(root, "dailyPanel");
		DailyReward reward = daily.AddComponent<DailyReward>();
		// objs is filled by hand with day1 to day7, since wire leaves arrays alone.
		for (int i = 0; i < 7; i++)
			reward.objs[i] = sprite(daily, "day" + (i + 1));
		sprite(daily, "check");
		shop(root, "resultPanel");
		root.AddComponent<TitleManager>();
		wire();
	}

	static void stage()
	{
		GameObject root = add(null, "SelectStagePanel");
		sprite(root, "bg");
		GameObject spring = add(root, "spring", typeof(SpringPanel));
		sprite(spring, "dragBg");
		add(spring, "btns");
		// Stage buttons are cloned from this prefab, which waits under the inactive prefabs root.
		GameObject btn = sprite(prefabs(), "btnPrefab", typeof(BoxCollider), typeof(UIButtonMessage), typeof(StageBtn));
		sprite(btn, "img");
		sprite(btn, "star");
		label(btn, "stageTxt");
		root.AddComponent<SelectStagePanel>();
		wire();
	}

	static GameObject brick(GameObject parent, string name)
	{
		// BRICK.setItem later switches the Collider2D to a trigger for item types; the "hpTxt"
		// child is what BRICK.hpTxt is wired to.
		GameObject g = sprite(parent, name, typeof(Collider2D), typeof(Animation), typeof(BRICK));
		label(g, "hpTxt");
		return g;
	}

	static void game()
	{
		GameObject root = add(null, "GameManager");
		sprite(root, "bg");
		GameObject frame = add(root, "framePanel");
		// top gets triggerType 1, while left and right get 2.
		add(frame, "top", typeof(Collider2D), typeof(TriggerEnter)).GetComponent<TriggerEnter>().triggerType = 1;
		add(frame, "left", typeof(Collider2D), typeof(TriggerEnter)).GetComponent<TriggerEnter>().triggerType = 2;
		add(frame, "right", typeof(Collider2D), typeof(TriggerEnter)).GetComponent<TriggerEnter>().triggerType = 2;
		// Only top, left and right exist when this loop runs, so they become triggers and the
		// floor, added after it, stays solid. That is why contact sends OnCollisionEnter2D for the
		// floor, which BallScript treats as a landing.
		foreach (Transform t in frame.transform)
			t.GetComponent<Collider2D>().isTrigger = true;
		add(frame, "floor", typeof(Collider2D));
		add(root, "gamePanel", typeof(Animation));

		GameObject ui = add(root, "uipanel");
		foreach (string name in new[] { "stageTxt", "scoreTxt", "ballCountTxt", "resetBallCount", "remailLine" })
			label(ui, name);
		GameObject stars = add(ui, "starObj", typeof(StarObj));
		foreach (string name in new[] { "starImg_1", "starImg_2", "starImg_3", "fillGuage" })
			sprite(stars, name);
		sprite(ui, "ballPos");
		add(ui, "point");
		sprite(ui, "guide", typeof(GuideLine));
		// The sprite starts disabled, so show prints it with " off".
		sprite(ui, "speedUp", typeof(Animation)).GetComponent<UISprite>().enabled = false;
		sprite(ui, "danger");
		sprite(ui, "dayImg");
		sprite(ui, "itemEffect", typeof(Animation));
		// Each of the five item buttons gets its own coinImg and itemCountTxt, so these names
		// repeat and resolve correctly only when found within a script's own tree.
		foreach (string name in new[] { "item_hpDown", "item_addBall", "item_powerUp", "callBallBtn", "undoBtn" })
		{
			GameObject item = sprite(ui, name);
			sprite(item, "coinImg");
			label(item, "itemCountTxt");
		}
		add(ui, "reviewPanel");
		add(ui, "pausePanel");
		GameObject result = add(ui, "resultPanel");
		label(result, "gameResultTxt");
		label(result, "gameOverCoinTxt");
		GameObject resultStar = add(result, "result_star");
		for (int i = 1; i <= 3; i++)
			sprite(resultStar, "star_" + i, typeof(Animation));
		sprite(resultStar, "next", typeof(BoxCollider));
		GameObject resultContinue = add(result, "result_continue");
		label(resultContinue, "continueCostTxt");
		sprite(resultContinue, "continueGauge");
		add(result, "result_fail");
		label(add(result, "doubleChanceObj", typeof(Animation)), "doubleChanceCostTxt");
		shop(ui, "shopResultPanel");

		GameObject assets = prefabs();
		// The Rigidbody2D is needed because Program's flying reads each ball's velocity;
		// ObjectPool clones this prefab through the wired GameManager.ballPrefab.
		sprite(assets, "ballPrefab", typeof(Collider2D), typeof(Rigidbody2D), typeof(BallScript));
		foreach (string name in new[] { "brick_rect", "brick_tri_1", "brick_tri_2", "brick_tri_3", "brick_tri_4", "brick_item", "brick_obj" })
			brick(assets, name);
		label(add(assets, "scoreEff", typeof(scoreEffect), typeof(ClearEffect)), "txt");
		sprite(assets, "addBallPrefab", typeof(AddBallObj));
		sprite(assets, "hpDownEffect", typeof(ClearEffect));
		GameManager gm = root.AddComponent<GameManager>();
		// The eight effects are named popEffect_0 to popEffect_7 and placed into the array by
		// hand.
		gm.popEffect = new GameObject[8];
		for (int i = 0; i < gm.popEffect.Length; i++)
			gm.popEffect[i] = sprite(assets, "popEffect_" + i, typeof(ClearEffect));
		wire();
	}
}
