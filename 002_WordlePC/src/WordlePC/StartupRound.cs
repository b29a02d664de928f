namespace WordlePC
{
	/// <summary>
	/// The 4x4 board of fixed single letters that BoggleBoard shows before the first game.
	/// </summary>
	public class StartupRound : GameRound
	{
		public StartupRound()
		{
			string[] rows = { "WORD", "GAME", "FIND", "THEM" };
			letters = new string[width, height];
			for (int j = 0; j < height; j++)
			{
				for (int i = 0; i < width; i++)
				{
					letters[i, j] = "" + rows[j][i];
				}
			}
		}
	}
}
