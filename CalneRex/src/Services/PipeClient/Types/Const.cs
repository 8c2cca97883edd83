/*
 * Connect timeout for the pipe client: 15000 ms, which is 15 seconds.
 */
namespace CalneRex.Services.PipeClient.Types
{
    #pragma warning disable SA1401 // Fields should be private
    internal static class Const
    {
        public const int PipeTimeoutMs = 15000;
    }
    #pragma warning restore SA1401 // Fields should be private
}
