using System;
using System.Collections.Concurrent;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using ApplicationService.Contract.Application;
using ApplicationService.Contract.Navigation;
using ApplicationService.Contract.Notification;
using Business.Contract.Service.Project;
using Common.Contract.Logger;
using Moq;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;
using Presentation.Implementation.Presentation.Initializer;
using Program.Tests.Android;
using Xunit;

namespace Program.Tests.Presentation
{
    public class UnsyncedDataUserWarningAppInitializerTests
    {
        /// <summary>
        /// The app comes back to the foreground (reported on the main thread, as Android reports it) and the
        /// notification service fails to cancel the reminder: the failure is logged, and nothing is left unhandled on
        /// the main thread, which ends an app's process.
        /// </summary>
        [Fact]
        public async Task ANotificationServiceFailingOnTheReturnToTheForegroundIsLogged()
        {
            var states = new Subject<ApplicationState>();
            var failure = new InvalidOperationException("The reminder could not be cancelled");
            var logger = new Mock<ILogger>();
            var notifications = new Mock<ILocalNotificationService>();
            notifications.Setup(n => n.OpenedNotifications).Returns(Observable.Never<LocalNotification>());
            notifications.Setup(n => n.CancelAsync(It.IsAny<int>())).ThrowsAsync(failure);
            using var initialized = new UnsyncedDataUserWarningAppInitializer(logger.Object, Mock.Of<IEventTracker>(), Mock.Of<IConstantProvider>(),
                Mock.Of<IFeatureFlagProvider>(), Mock.Of<IApplicationLifecycleManager>(m => m.ApplicationState == states), notifications.Object,
                Mock.Of<IUserManager>(), Mock.Of<IProjectManager>(), Mock.Of<IProjectService>(), Mock.Of<INavigationService>(), () => null).Init();

            var unhandled = new ConcurrentQueue<Exception>();
            EventHandler<global::Android.Runtime.RaiseThrowableEventArgs> record = (_, e) => unhandled.Enqueue(e.Exception);
            global::Android.Runtime.AndroidEnvironment.UnhandledExceptionRaiser += record;
            try
            {
                // What the main thread is handed meanwhile runs after the state change's work.
                await RunningProgram.OnMainThreadAsync(() => states.OnNext(ApplicationState.Foreground));
                await RunningProgram.OnMainThreadAsync(() => { });
            }
            finally
            {
                global::Android.Runtime.AndroidEnvironment.UnhandledExceptionRaiser -= record;
            }

            Assert.DoesNotContain(failure, unhandled);
            logger.Verify(l => l.Error(It.Is<string>(s => s.Contains(failure.Message))));
        }
    }
}
