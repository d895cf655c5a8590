/*
 * Turns a raw push data dictionary into an IPushNotification. Title and body come from their keys.
 * The payload keeps every other key whose name is not in the Firebase-internal key set, with each
 * value turned into a string. From returns null for a null dictionary and for a message with no
 * title, no body and no remaining payload.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalreRen.Forms.Droid.Implementation.ApplicationService.PushNotification
{
    public class PushNotificationAdapter : global::ApplicationService.PushNotification.Contract.IPushNotification
    {
        // https://firebase.google.com/docs/cloud-messaging/concept-options?authuser=1&hl=en#internal_keys
        private static HashSet<string> _internalKeysHashSet = new HashSet<string>
        {
            // Actions
            "action_identifier",
            "click_action",
            "action_notification_id",
            "action_notification_tag",

            // Android
            "alert",
            "body",
            "category",
            "channel_id",
            "color",
            "full_screen_intent",
            "icon",
            "id",
            "large_icon",
            "number",
            "priority",
            "show_when",
            "silent",
            "sound",
            "subtitle",
            "tag",
            "text",
            "title",
        };

        /// <summary>
        /// Every value read here is converted with ToString, so a null under "title", under "body"
        /// or under any kept payload key throws NullReferenceException.
        /// </summary>
        private PushNotificationAdapter(IDictionary<string, object> data)
        {
            if (data.TryGetValue("title", out object title))
            {
                Title = title.ToString();
            }
            if (data.TryGetValue("body", out object body))
            {
                Body = body.ToString();
            }

            // "title" and "body" are internal keys, so they never reach the payload; for example
            // {title:"Hi", body:"x", orderId:42} gives Title "Hi", Body "x" and Payload
            // {orderId:"42"}.
            Payload = data
                .Where(kvp => !_internalKeysHashSet.Contains(kvp.Key))
                .ToDictionary(kvp => kvp.Key, kvp => (object)kvp.Value.ToString());
        }

        public static PushNotificationAdapter From(IDictionary<string, object> data)
        {
            if (data == null)
            {
                return null;
            }

            var adapter = new PushNotificationAdapter(data);
            // For example {title:"", sound:"default"} gives an empty title, a null body and an
            // empty payload once "sound" is filtered out, so From returns null.
            if (string.IsNullOrEmpty(adapter.Title) && string.IsNullOrEmpty(adapter.Body))
            {
                if (adapter.Payload.Keys?.Count == 0)
                {
                    return null;
                }
            }

            return adapter;
        }

        public string Title { get; }

        public string Body { get; }

        public IDictionary<string, object> Payload { get; }
    }
}
