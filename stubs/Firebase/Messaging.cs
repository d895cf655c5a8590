// Stands in for Firebase.Messaging's RemoteMessage and FirebaseMessagingService.
using System.Collections.Generic;
using System.Linq;
using Android.OS;

namespace Firebase.Messaging
{
    /// <summary>
    /// A message sent through Firebase Cloud Messaging: its data entries, read from the bundle it is made of.
    /// </summary>
    public partial class RemoteMessage : Java.Lang.Object
    {
        private readonly Bundle _bundle;

        public RemoteMessage(Bundle bundle)
        {
            _bundle = bundle ?? new Bundle();
        }

        public IDictionary<string, string> Data => _bundle.KeySet().ToDictionary(key => key, key => _bundle.GetString(key));
    }

    /// <summary>
    /// The service Firebase hands received messages and new registration tokens to.
    /// </summary>
    public partial class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        public virtual void OnNewToken(string token)
        {
        }
    }
}
