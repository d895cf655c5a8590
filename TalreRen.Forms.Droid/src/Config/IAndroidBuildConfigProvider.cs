/*
 * Adds the Android-only string settings (an API key, chat service identifiers and a licence key)
 * to the shared build settings contract.
 */
using Presentation.Contract.Provider;

namespace TalreRen.Forms.Droid.Config
{
    public interface IAndroidBuildConfigProvider : IBuildConfigProvider
    {
        string AppCenterApiKey { get; }
        string FreshchatAppId { get; }
        string FreshchatAppKey { get; }
        string FreshchatDomain { get; }
        string SyncFusionLicenseKey { get; }
    }
}
