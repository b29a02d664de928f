namespace WordlePC
{
	/// <summary>
	/// A set of int keys from 0 up to the size given, one flag a key. BoggleForm keeps in it the
	/// letter pairs that stand next to each other on the board.
	/// </summary>
	public class IntBag
	{
		private bool[] keys;

		public IntBag(int size)
		{
			keys = new bool[size];
		}

		public void Set(int key)
		{
			keys[key] = true;
		}

		public bool Get(int key)
		{
			return keys[key];
		}
	}
}
