/*
 * Defines game variants that turn an integer seed into a letter board. A GameType builds a
 * GameRound from a seed. ClassicXY fills a width-by-height grid by drawing from a weighted letter
 * bag with a Random seeded by that value, so the same size and seed always give the same board.
 * GameRound carries the grid, seed, minimum word length and time limit, and ClassicRound only
 * copies its constructor arguments into those fields.
 */
using System;

namespace WordlePC
{
    public abstract class GameType
    {
        /**
         * If doing daily dictionary training and you want the same gameboard
         * to come up again, pass in the date (YYYYMMDD) as the seed.
         */
        public abstract GameRound makeRound(int seed);
        public GameRound makeRound()
        {
            // The clock only picks the seed, and the round is still built through makeRound(seed),
            // so the seed stored on the round can rebuild the same board later.
            Random rnd = new Random((int)DateTime.Now.Ticks);
            int seed = rnd.Next();
            return makeRound(seed);
        }
        
        public abstract string getPrettyName();
        
        public abstract string getShortName();
        
        public int pointsForWord(string word)
        {
            // Word length indexes this table: lengths 0 to 2 score 0, 3 and 4 score 1, 5 scores 2,
            // 6 scores 3 and 7 scores 5, while 8 or more letters take the last entry, so a
            // 10-letter word scores 11.
            int[] points = { 0, 0, 0, 1, 1, 2, 3, 5, 11 };
            if(word.Length >= points.Length)
            {
                return points[points.Length-1];
            }
            return points[word.Length];
        }
    }
    
    public class ClassicXY : GameType
    {
        private int width;
        private int height;

        public ClassicXY(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
        
        public override GameRound makeRound(int seed)
        {
            string[,] letters = new string[width, height];
            
            Random rnd = new Random(seed);
            // Letters repeat in the bag, so rnd.Next picks common letters more often; E occurs
            // many times, while letters such as J, Q and Z occur once.
            string letterbag = "AAAAAAAABBBCCCDDDDEEEEEEEEEEFFGGGHHHIIIIIIIJKKLLLLLMMMNNNNNOOOOOOPPPQRRRRSSSSSTTTTTUUUUVVWWXYYYZ";
            // Cells are drawn row by row, and each cell consumes one random value, so changing the
            // loop order or the bag changes the board that an existing seed produces.
            for(int j = 0; j < height; j++)
            {
                for(int i = 0; i < width; i++)
                {
                    char x = letterbag[rnd.Next(letterbag.Length)];
                    // Q is stored as the two-character cell "Qu", which is why the grid holds
                    // strings rather than chars.
                    if (x == 'Q')
                    {
                        letters[i, j] = "Qu";
                    }
                    else
                    {
                        letters[i, j] = "" + x;
                    }
                }
            }
            ClassicRound r = new ClassicRound(this, width, height, letters, seed);
            r.minimumlength = 3;
            // Boards wider than 4 need words of at least 4 letters, so a 5x5 round gets 4 and a
            // 4x4 round keeps 3.
            if(width > 4) r.minimumlength = 4;
            return r;
        }
        
        public override string getPrettyName()
        {
            return "Classic (" + width + "x" + height + ")";
        }
        
        public override string getShortName()
        {
            // For a 4x4 board this gives "C44", while getPrettyName gives "Classic (4x4)"; the
            // high-score dialog matches history lines against this short form.
            return "C" + width + "" + height;
        }
    }
    
    public abstract class GameRound
    {
          public GameType gametype;
          public int width = 4;
          public int height = 4;
          public string[,] letters;
          public int minimumlength = 3;
          public int seed;
          public int roundTimelimit = 180;
    }
    
    public class ClassicRound : GameRound
    {
        public ClassicRound(GameType gametype, int width, int height, string[,] letters, int seed)
        {
            this.width = width;
            this.height = height;
            this.gametype = gametype;
            this.letters = letters;
            this.seed = seed;
        }
    }
}
