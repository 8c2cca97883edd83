/*
 * Reads one complete message from a message-mode pipe by appending 1024-byte chunks until
 * IsMessageComplete, then decoding the bytes with the default encoding.
 */
using System.IO;
using System.IO.Pipes;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace LormeBex.Extensions
{
    public static class PipeStreamExtensions
    {

        public static async Task<string> ReadMessage(this PipeStream me)
        {
            var result = string.Empty;
            var buffer = new byte[1024];

            using (var ms = new MemoryStream())
            {
                do
                {
                    var numRead = await me.ReadAsync(buffer, 0, buffer.Length);
                    await ms.WriteAsync(buffer, 0, numRead);
                } while (!me.IsMessageComplete);
                result = Encoding.Default.GetString(ms.ToArray());
            }

            return result;
        }

    }
}
