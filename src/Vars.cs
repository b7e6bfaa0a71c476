/*
 * Static state shared by the scripts: the scene managers, saved progress, the current stage and
 * brick grid, store prices and the speed-up time scales.
 */
using UnityEngine;

public class Vars
{
	public static float screenWid = 0;

	public static GameManager gameManager;
	public static MonoBehaviour oneShotManager;
	public static MonoBehaviour classicManager;
	public static MonoBehaviour multiManager;
	public static SoundSource soundSource;

	// Saved progress, read back by LoadVars.Init
	public static int colorNum = 0;
	public static int coin = 0;
	public static int hpDown = 0;
	public static int addBall = 0;
	public static int powerUp = 0;
	public static int undo = 0;
	public static int snd = 0;
	/// <summary>
	/// Starts with 20 entries to match maxStage; LoadVars.Init makes a new array of maxStage
	/// entries.
	/// </summary>
	public static int[] starArr = new int[20];
	public static int starCount = 0;
	public static int multiPoint = 0;
	public static int classicBest = 0;

	public static int maxStage = 20;
	public static bool isTest = false;
	public static int testStage = 20;
	/// <summary>
	/// Counts from 1, since LoadVars.saveStar writes starArr[selectStage - 1]; 0 names no stage.
	/// </summary>
	public static int selectStage = 0;

	public static int getCurrency = 0;
	public static bool offerwallReady = false;

	// Prices of buyBtn_1 ... buyBtn_8 and of the double chance
	public static string[] iapCost = {"$0.99", "$1.99", "$3.99", "$9.99", "$14.99", "$29.99", "$1.99", "$5.99", "$1.99"};

	/// <summary>
	/// Indexed [x, y], as Program's hit command reads it; it is null until a grid exists.
	/// </summary>
	public static BRICK[,] bricksArr;
	public static int playTime = 0;
	public static int checkPlay = 0;
	/// <summary>
	/// The hp that BRICK.remove takes from a solid brick on each collision.
	/// </summary>
	public static int power = 1;
	public static bool pause = false;

	/// <summary>
	/// Time scales for normal play and the two speed-up steps: 1, 1.5 and 2.
	/// </summary>
	public static float startTimeScale = 1f;
	public static float firstSpeedUpTimeScale = 1.5f;
	public static float secondSpeedUpTimeScale = 2f;
	public static float timeStep = 0.08f;
}
