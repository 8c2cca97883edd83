/*
 * A writer that flushes after each write and leaves the underlying stream open when disposed.
 */
using System.IO;
using System.Text;

namespace LormeBex.Global
{
    public class OpenStreamWriter : StreamWriter
    {
        public OpenStreamWriter(Stream stream)
            : base(stream, Encoding.Default, 1024, true)
        {
            AutoFlush = true;
        }
    }
}
