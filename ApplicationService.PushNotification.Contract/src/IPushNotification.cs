/*
 * Describes a push message as a title, a body and string-keyed extra values.
 */
using System.Collections.Generic;

namespace ApplicationService.PushNotification.Contract
{
    public interface IPushNotification
    {
        string Title { get; }

        string Body { get; }

        IDictionary<string, object> Payload { get; }
    }
}
