/*
 * Connection states for the service and the VxSdk, Busy while checking.
 */
namespace CalneRex.Global
{
    public enum ServiceState
    {
        Unknown,
        Connected,
        Disconnected,
        Busy
    }

    public enum VxSdkState
    {
        Unknown,
        Connected,
        Disconnected,
        Busy
    }
}
