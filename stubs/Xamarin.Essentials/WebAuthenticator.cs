// Stands in for Xamarin.Essentials' WebAuthenticator: there is no browser here, so a sign-in through it comes
// back cancelled.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static partial class WebAuthenticator
    {
        public static Task<WebAuthenticatorResult> AuthenticateAsync(Uri url, Uri callbackUrl) =>
            Task.FromException<WebAuthenticatorResult>(new TaskCanceledException("There is no browser to sign in with."));
    }

    public partial class WebAuthenticatorResult
    {
        public IDictionary<string, string> Properties { get; } = new Dictionary<string, string>();

        public string Get(string key) => Properties.TryGetValue(key, out var value) ? value : null;
    }

    /// <summary>
    /// The activity the browser returns to on Android.
    /// </summary>
    public partial class WebAuthenticatorCallbackActivity : global::Android.App.Activity
    {
    }
}
