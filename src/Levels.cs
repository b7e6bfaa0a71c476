using UnityEngine;

public class Levels : Singleton<Levels>
{
	public int star_1;
	public int star_2;
	public int star_3;
	public int startBall;
	public int startLine;
	public int showLine;

	// type * 1000 + hp for each cell; row 0 is the last to come in from above
	public int[,] cubes;

	// Resources/levels/N.txt: "star_1 star_2 star_3 startBall startLine showLine", then one line of
	// eleven cells per row.
	public void Load(int stage)
	{
		string[] lines = Resources.Load<TextAsset>("levels/" + stage).text.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
		int[] head = numbers(lines[0]);
		star_1 = head[0];
		star_2 = head[1];
		star_3 = head[2];
		startBall = head[3];
		startLine = head[4];
		showLine = head[5];

		cubes = new int[11, lines.Length - 1];
		for (int j = 1; j < lines.Length; j++)
		{
			int[] row = numbers(lines[j]);
			for (int i = 0; i < 11; i++)
				cubes[i, j - 1] = row[i];
		}

		Vars.gameManager.SendMessage("gameInit");
	}

	int[] numbers(string line)
	{
		return System.Array.ConvertAll(line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries), int.Parse);
	}
}
