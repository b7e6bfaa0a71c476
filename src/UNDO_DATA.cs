/// <summary>
/// Static state that an undo restores: ball count, score and bricks.
/// </summary>
public class UNDO_DATA
{
	public static int ballCount;
	public static int score;
	public static int[,] undoBrick;
}
