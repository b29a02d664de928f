/*
 * Builds a Wordsmith round by filling a width-by-height grid with the letters of long dictionary
 * words, each laid out as a walk through neighbouring cells. makeRound samples words from
 * DictionaryIterator, then fills fresh grids until one holds enough complete words, and wraps that
 * grid in a WordsmithRound with a minimum word length and a time limit.
 */
using System;
using System.Collections;
using System.Text;

namespace WordlePC
{
	public class WordsmithXY : GameType
	{
        private int width;
        private int height;

        public WordsmithXY(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

		public override GameRound makeRound(int seed)
        {

            DictionaryIterator di = new DictionaryIterator();
            
            ArrayList wordlist = new ArrayList();
			
			Random r1 = new Random(seed);
			byte[] word = new byte[128];
			int wordlen;
			
			while (di.Next(ref word, out wordlen))
            {
                // Keeps about one in a hundred words longer than nine bytes; if none qualifies,
                // wordlist stays empty and the indexing below throws.
                if (wordlen > 9 && r1.NextDouble() < 0.01)
                {                    
					wordlist.Add(ByteArrayToString(word, wordlen));
				}
			}

            string[,] letters;
            int charsused;
            int wordsPlaced;
            int select_x;
            int select_y;
            string pickedWord;
            bool wordPlaced;
            int i;
            int newselect_x;
            int newselect_y;
            int retrycount;
            bool placed;

            // Each pass starts from an empty grid. It is kept only if enough whole words fit: for
            // 5x5, 25/9 = 2 words; for 3x3, one word.
            do
            {
                letters = new string[width, height];
                charsused = 0;
                wordsPlaced = 0;

                // Runs until every cell is filled, and charsused counts filled cells, so a word
                // that overruns the last free cells just loses the letters that fail.
                while (charsused < width * height)
                {
                    select_x = r1.Next(width);
                    select_y = r1.Next(height);

                    pickedWord = (string)wordlist[r1.Next(wordlist.Count)];

                    wordPlaced = true;

                    for (i = 0; i < pickedWord.Length; i++)
                    {
                        /* find some random space nearby */
                        retrycount = 0;
                        placed = false;
                        do
                        {
                            // Each offset is -1, 0 or +1, so a letter lands in the 3x3 block
                            // around the previous letter; an occupied cell counts as a failed try.
                            newselect_x = select_x + r1.Next(3) - 1;
                            newselect_y = select_y + r1.Next(3) - 1;

                            if (newselect_x >= 0 && newselect_y >= 0 && newselect_x < width && newselect_y < height && letters[newselect_x, newselect_y] == null)
                            {
                                select_x = newselect_x;
                                select_y = newselect_y;


                                letters[select_x, select_y] = "" + pickedWord[i];
                                charsused++;
                                placed = true;
                                break;
                            }

                            retrycount++;
                        } while (retrycount < 20);

                        // After 20 failed tries the letter is dropped, and the rest of the word
                        // continues from the last placed cell, so the grid can hold partial words.
                        if (!placed)
                            wordPlaced = false;
                    }
                    // wordsPlaced counts only the words whose letters were all placed.
                    if (wordPlaced)
                        wordsPlaced++;
                }

            } while (wordsPlaced < (width * height) / 9); /* try and regenerate the whole block again if there's too much gap */

            WordsmithRound gr = new WordsmithRound(this, width, height, letters, seed);

            gr.minimumlength = 4;

            gr.roundTimelimit = 240;

            // Grids wider than 4 raise the minimum word length from 4 to 5.
            if (width > 4)
            {
                gr.minimumlength = 5;
            }
			
			
			return gr;
		}
		
		public override string getPrettyName()
		{
            return "Wordsmith (" + width + "x" + height + ")";
		}

        public override string getShortName()
        {
            // A 5x5 grid gives "S55"; 4x12 gives "S412".
            return "S" + width + "" + height;
        }

		/// <summary>
		/// Turns each of the first wordlen bytes into the char with the same numeric code.
		/// </summary>
		private string ByteArrayToString(byte[] word, int wordlen)
		{
			StringBuilder result = new StringBuilder(); 
			
            for (int i = 0; i < wordlen; i++)
                result.Append((char)word[i]);
			
			return result.ToString();
		}
	}

    public class WordsmithRound : GameRound
    {
        public WordsmithRound(GameType gametype, int width, int height, string[,] letters, int seed)
        {
            this.width = width;
            this.height = height;
            this.gametype = gametype;
            this.letters = letters;
            this.seed = seed;
        }
    }        
}
