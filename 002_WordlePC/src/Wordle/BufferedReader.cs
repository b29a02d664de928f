/*
 * Serves bytes one at a time from a 4096-byte buffer and reloads the buffer from the stream
 * whenever the read position runs past its end.
 */
using System.IO;

namespace Wordle
{
    public class BufferedReader
    {
        protected Stream s;
        protected byte[] buffer;
        protected int pos;

        public BufferedReader(Stream s)
        {
            buffer = new byte[4096];
            this.s = s;
            pos = 0;
            Refill();
        }
        
        public byte ReadByte()
        {
            // Refill resets pos to 0, so the byte returned next is the first one of the newly read
            // block.
            if(pos >= buffer.Length)
            {
                Refill();
            }
            return buffer[pos++];
        }
        
        protected void Refill()
        {
            s.Read(buffer, 0, buffer.Length);
            pos = 0;
        }
    }
}
