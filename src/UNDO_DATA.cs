public class UNDO_DATA
{
	public static int ballCount;
	public static int[,] undoBrick;
}
