/*
 * Constants used with the VxSDK: a situation prefix, the SDK key, a client type ID and a fixed key
 * for settings.
 */
namespace LormeBex.Services.VxSdk.Types
{
    internal static class Const
    {
        public const string SituationPrefix = "external/calteto";
        /// <summary>
        /// The VxSDK key.
        /// </summary>
        public const string VxSdkKey = "YOUR_VXSDK_KEY";
        public const string ClientType = "YOUR_CLIENT_TYPE_ID";
        public const string SettingsKey = "8B4E09B8-E229-465E-BF13-6BCD9B9C59EC";
    }
}
