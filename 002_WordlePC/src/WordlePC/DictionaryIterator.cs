using System.IO;

namespace WordlePC
{
    public class DictionaryIterator
    {
        // Caveat: if you call Setup() twice, first iterator will have problems!
        private static byte[] data;
        private static int dataLength;
        private int inpos;
        
        public static bool Setup(string path)
        {
            try
            {
                FileStream f = new FileStream(path, FileMode.Open, FileAccess.Read);
                dataLength = (int)f.Length;
                data = new byte[dataLength];
                f.Read(data, 0, dataLength);
                f.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }
        
        public DictionaryIterator()
        {
            inpos = 0;
        }
        
        // Lowercases in place for speed!
        public bool Next(ref byte[] word, out int wordlen)
        {
            wordlen = 0;
            byte c;
            byte lower;
            while(inpos < dataLength)
            {
                // Each entry starts with a byte saying how many leading bytes of the previous word
                // to keep, so the word buffer must carry over between calls.
                wordlen = data[inpos++];
                do
                {
                    c = data[inpos++];
                    // Setting bit 0x20 lowercases an ASCII letter; an upper-case byte marks the
                    // last letter of the entry, which ends the loop.
                    lower = (byte)(c | 0x20);
                    word[wordlen++] = lower;
                }
                while(c == lower);
                return wordlen > 0;
            }
            return false;
        }
        
        public int GetProgress()
        {
            // Reports the percentage of the file consumed, for example 100 * 2500 / 10000 gives
            // 25.
            return (100 * inpos / dataLength);
        }
    }
}
