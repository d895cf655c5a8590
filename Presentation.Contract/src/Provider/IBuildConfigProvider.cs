/*
 * Exposes build configuration: the application name, the flavor name and the names of enabled push
 * notification handlers.
 */
using System.Collections.Generic;

namespace Presentation.Contract.Provider
{
    public interface IBuildConfigProvider
    {
        string ApplicationName { get; }
        string FlavorName { get; }
        IEnumerable<string> EnabledPushNotificationHandlers { get; }
    }
}
