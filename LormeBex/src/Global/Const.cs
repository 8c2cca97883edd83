/*
 * Pipe endpoint constants: "." names the local machine as the server, alongside the pipe name.
 */
namespace LormeBex.Global
{
    public static class Const
    {
        public const string PipeServerName = ".";
        public const string PipeName = "CaltetoMiddlewarePipe";
    }
}
