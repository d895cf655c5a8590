// Stands in for App Center's AppCenter: the app secret and the user id are kept; nothing is sent.
using System;

namespace Microsoft.AppCenter
{
    public static partial class AppCenter
    {
        public static bool Configured { get; private set; }

        public static string AppSecret { get; private set; }

        public static string UserId { get; private set; }

        public static void Configure(string appSecret)
        {
            AppSecret = appSecret;
            Configured = true;
        }

        /// <summary>
        /// Unlike the SDK, Start here needs no Configure and sends nothing; it only starts Crashes
        /// and logs each service.
        /// </summary>
        public static void Start(params Type[] services)
        {
            foreach (var service in services)
            {
                if (service == typeof(Crashes.Crashes))
                {
                    Crashes.Crashes.Start();
                }

                Log($"{service.Name} started.");
            }
        }

        public static void SetUserId(string userId) => UserId = userId;

        internal static void Log(string text) => Console.Error.WriteLine("AppCenter: " + text);
    }
}
