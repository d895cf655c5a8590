/*
 * Runs against the live application context. The local notification singleton posts to the system
 * NotificationManager, which the test reads back by notification id. The preference service is
 * checked across separate instances sharing one preference file.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using ApplicationService.Android.ApplicationPreferences;
using ApplicationService.Android.Notification;
using ApplicationService.Contract.Notification;
using Xunit;

namespace Program.Tests.Android
{
    /// <summary>
    /// Local notifications go to the platform's notification manager, and preferences to the app's preference file.
    /// </summary>
    public class AndroidNotificationTests
    {
        [Fact]
        public async Task ANotificationShownIsPostedWithItsTextsUntilCancelled()
        {
            // The shared singleton instance is used, not a new service.
            var service = AndroidLocalNotificationService.Instance;
            var manager = (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);

            await service.ShowAsync(new LocalNotification { Identifier = 7101, Title = "Sync", Body = "3 forms sent", Payload = "project-1" });
            // Read while the notification is still posted, since cancelling removes it. Single
            // also fails if id 7101 was posted twice.
            var posted = manager.ActiveNotifications.Single(n => n.Id == 7101).Notification;
            await service.CancelAsync(7101);

            Assert.Equal(("Sync", "3 forms sent"), (posted.Title, posted.Text));
            Assert.DoesNotContain(manager.ActiveNotifications, n => n.Id == 7101);
        }

        [Fact]
        public void APreferenceSetIsReadBackByAnotherServiceAndGoneOnceRemoved()
        {
            // The GUID suffix means no value left by an earlier run can satisfy the assertions.
            var key = "android-tests-" + System.Guid.NewGuid();
            new AndroidApplicationPreferencesService(Application.Context).SetString(key, "dark");

            // A second instance reads the value, so it must come from the stored preferences and
            // not from the instance that wrote it.
            var preferences = new AndroidApplicationPreferencesService(Application.Context);
            var kept = preferences.GetString(key);
            preferences.Remove(key);

            Assert.Equal("dark", kept);
            // A third instance checks the removal, so the key must be gone from storage too, not
            // just from one instance.
            Assert.False(new AndroidApplicationPreferencesService(Application.Context).ContainsKey(key));
        }
    }
}
