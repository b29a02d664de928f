using System;

namespace WordlePC
{
	public class WordleXY : GameType
	{
        private int width;
        private int height;

        public WordleXY(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public override GameRound makeRound(int seed)
        {
            string[,] letters = new string[width, height];
            Random r = new Random(seed);

            // Letter frequencies follow the English table below; digits and !@#$ stand for
            // two-letter tiles that EscapeLetter expands, so '1' appearing three times makes "Th"
            // three draws in the bag.
            string letterbag = "AAAAAAAAAABBBCCCDDDDEEEEEEEEEEEEFFGGGHHHIIIIIIIIJKKLLLLLMMMNNNNNOOOOOOOPPPQRRRRSSSSSTTTTTUUUUUVVWWXYYYZ111222333445567890!@#$";
			
			/*
             * Freqency of letters in English (% of text)
             * A 	8.12 	B 	1.49 	C 	2.71 	D 	4.32 	E 	12.02 
             * F 	2.30 	G 	2.03 	H 	5.92 	I 	7.31 	J 	0.10 
             * K 	0.69 	L 	3.98 	M 	2.61 	N 	6.95 	O 	7.68 
             * P 	1.82 	Q 	0.11 	R 	6.02 	S 	6.28 	T 	9.10 
             * U 	2.88 	V 	1.11 	W 	2.09 	X 	0.17 	Y 	2.11 
             * Z 	0.07
			*/
			

            for (int y = 0; y < height; y++)
			{
                for (int x = 0; x < width; x++)
				{
			        // The same seed always gives the same board, because every draw comes from r
			        // in a fixed row-by-row order; changing the loop order or bag contents changes
			        // every seeded board.
			        char letter = letterbag[r.Next(letterbag.Length)];
					letters[x,y] = EscapeLetter(letter);
				}
			}

            WordleRound gr = new WordleRound(this, width, height, letters, seed);
            
            gr.minimumlength = 3;
            
            // Boards wider than 4 columns raise the minimum word length from 3 to 4; height is not
            // considered.
            if (width > 4)
            {
                gr.minimumlength = 4;
            }

            return gr;
		}

        /* Given a user letter input, return the corresponding tile 
         * letter must be an alphanumeric of lower or uppercase or an escape character associated with the given tileset 
         */
        public static string EscapeLetter(char letter)
        {

            // Only the listed characters expand; any other character, including lowercase, comes
            // back unchanged as a one-character string. '%' is mapped but never drawn from the
            // bag.
            switch (letter)
            {
                case '1': return("Th");
                case '2': return("In");
                case '3': return("He");
                case '4': return("An");
                case '5': return("On");
                case '6': return("St");
                case '7': return("Nt");
                case '8': return("Wh");
                case '9': return("En");
                case '0': return("Es");
                case '!': return("Tr");
                case '@': return("Ed");
                case '#': return("Ch");
                case '$': return("Ea");
                case '%': return("Oo");
                case 'Q': return("Qu");                
            }

            return("" + letter);
        }
		
		public override string getPrettyName()
		{
            return "Wordle (" + width + "x" + height + ")";
		}

        public override string getShortName()
        {
            // Short name is "W" plus width and height run together, so 4x4 gives "W44".
            return "W" + width + "" + height;
        }
	}

	public class WordleRound : GameRound
	{
        public WordleRound(GameType gametype, int width, int height, string[,] letters, int seed)
        {
            this.width = width;
            this.height = height;
            this.gametype = gametype;
            this.letters = letters;
            this.seed = seed;
        }
	}
}
