/*
 * Holds static palettes of eight colors each, and derives a per-step color increment for the
 * palette that Vars.colorNum picks. makeColor reads endNum as the number of steps and splits the
 * gap from minColor to maxColor into that many equal parts. It stores the result in stepColor for
 * other code to use.
 */
using UnityEngine;

class ColorManager{

	public static int startNum = 0;
	public static int endNum = 0;
		
	/// <summary>
	/// minColor and maxColor are read entry by entry as the start and end of the gradient that
	/// makeColor divides.
	/// </summary>
	public static Color[] minColor = {new Color(144f/255, 157f/255, 183f/255, 1), new Color(210f/255, 160/255f, 140f/255, 1)
		, new Color(232f/255, 184f/255, 240f/255, 1), new Color(193f/255, 206f/255, 73f/255, 1), new Color(168f/255, 168/255f, 168f/255, 1),
		new Color(144f/255, 182f/255, 171f/255, 1), new Color(255f/255, 159f/255, 170f/255, 1), new Color(147f/255, 154f/255, 116f/255, 1)};
		
	public static Color[] maxColor = {new Color(53f/255, 79f/255, 130f/255, 1), new Color(140/255f, 70f/255, 40f/255, 1)
		, new Color(144f/255, 39f/255, 133f/255, 1), new Color(73f/255, 81f/255, 60f/255, 1), new Color(68f/255, 68f/255, 68f/255, 1),
		new Color(13f/255, 73f/255, 56f/255, 1), new Color(92f/255, 5f/255, 14f/255, 1), new Color(66f/255, 54f/255, 06f/255, 1)};

	public static Color[] bgColor = {new Color(45f/255, 71f/255, 77f/255, .6f), new Color(140/255f, 70f/255, 40f/255, .6f)
		, new Color(144f/255, 39f/255, 133f/255, .6f), new Color(73f/255, 81f/255, 60f/255, .6f), new Color(68f/255, 68f/255, 68f/255, .6f),
		new Color(13f/255, 73f/255, 56f/255, .6f), new Color(92f/255, 5f/255, 14f/255, .6f), new Color(66f/255, 54f/255, 06f/255, .6f)};

	public static Color[] ballColor = {new Color(255f/255, 195f/255, 063f/255, .85f), new Color(128f/255, 212f/255, 255f/255, .85f)
		, new Color(143f/255, 227f/255, 221f/255, .85f), new Color(218f/255, 197f/255, 255f/255, .85f), new Color(229f/255, 234f/255, 178f/255, .85f),
		new Color(255f/255, 195f/255, 063f/255, .85f), new Color(152f/255, 244f/255, 204f/255, .85f), new Color(239f/255, 163f/255, 255f/255, .85f)};
		
	public static Color[] scoreColor = {new Color(122f/255, 171f/255, 197f/255, 1), new Color(210/255f, 160f/255, 140f/255, 1)
		, new Color(232f/255, 184f/255, 240f/255, 1), new Color(193f/255, 206f/255, 73f/255, 1), new Color(168f/255, 168/255f, 168f/255, 1),
		new Color(144f/255, 182f/255, 171f/255, 1), new Color(255f/255, 159f/255, 170f/255, 1), new Color(147f/255, 154f/255, 116f/255, 1)};

	public static Color stepColor = new Color(0 ,0 ,0, 1);
	public static float r = 0, g = 0, b = 0;
	
	public static void makeColor(){
		int nStep = endNum;
		// Differences can be negative where the max color is darker than the min: for palette 0,
		// red goes from 144/255 to 53/255, a difference of -91/255.
		float rStep = maxColor[Vars.colorNum].r - minColor[Vars.colorNum].r;
		float gStep = maxColor[Vars.colorNum].g - minColor[Vars.colorNum].g;
		float bStep = maxColor[Vars.colorNum].b - minColor[Vars.colorNum].b;
		
		// With endNum at 7, that red difference becomes -13/255 per step; the division is in
		// float, so nothing is truncated.
		rStep = rStep / nStep;
		gStep = gStep / nStep;
		bStep = bStep / nStep;
		
		// Alpha is fixed at 1 rather than stepped, since every minColor and maxColor entry is
		// opaque.
		stepColor = new Color(rStep, gStep, bStep, 1);
	}
}
