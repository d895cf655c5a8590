using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using System.IO;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Runtime;
using Program.Tests.Presentation;
using Program.Tests.Views;
using TalreRen.Forms;
using TalreRen.Forms.Droid;
using TalreRen.Forms.Droid.Initializer;
using TalreRen.Forms.Droid.Module;
using ReactiveUI;
using TalreRen.Forms.View.Authentication;
using TalreRen.Forms.View.Onboarding;
using Xamarin.Forms;
using Xamarin.Forms.Headless;
using Xunit;
using Application = Xamarin.Forms.Application;

namespace Program.Tests.Android
{
    /// <summary>
    /// The program started as Android (and stubs/AndroidHost) starts it: MainApp, then MainActivity.
    /// </summary>
    [Collection(nameof(InputPopupTests))]
    public class MainAppTests
    {
        /// <summary>
        /// MainApp is created, then MainActivity with the launcher intent is created, started and
        /// resumed; with the head's own modules and initializers a signed-out user comes to
        /// onboarding (the head gives its features), whose login leads to the company URL page.
        /// </summary>
        [Fact]
        public async Task TheProgramStartsThroughMainAppAndMainActivityOnTheSignIn()
        {
            using var program = RunningProgram.Start();

            var onboarding = await program.ShownAsync<OnboardingContentPage>();
            await program.TapAsync(onboarding.ViewModel.LoginCommand);

            await program.ShownAsync<AuthenticationCompanyUrlContentPage>();
        }

        /// <summary>
        /// The app's main-thread work asked for from another thread runs on the main looper's thread, in order, as
        /// Android runs it: its scheduler provider's main-thread scheduler, Forms' BeginInvokeOnMainThread and a
        /// Handler's posts.
        /// </summary>
        [Fact]
        public async Task TheAppsMainThreadWorkRunsOnTheMainLooperInOrder()
        {
            using var program = RunningProgram.Start();
            await program.ShownAsync<OnboardingContentPage>();
            var scheduler = ((App)Application.Current).AppBootstrapper.Container.Resolve<global::Common.Reactive.Contract.Provider.ISchedulerProvider>().MainThreadScheduler;
            var ran = new System.Collections.Concurrent.ConcurrentQueue<string>();
            void Run(string name) => ran.Enqueue($"{name} on main: {(global::Android.OS.Looper.MainLooper.IsCurrentThread)}");

            await Task.Run(() =>
            {
                var handler = new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper);
                for (var i = 1; i <= 2; i++)
                {
                    var n = i;
                    scheduler.Schedule(() => Run($"Scheduler {n}"));
                    Device.BeginInvokeOnMainThread(() => Run($"Forms {n}"));
                    handler.Post(() => Run($"Handler {n}"));
                }
            });
            for (var i = 0; i < 50 && ran.Count < 6; i++)
                await Task.Delay(100);

            Assert.Equal(new[] { "Forms 1", "Forms 2", "Handler 1", "Handler 2", "Scheduler 1", "Scheduler 2" }.Select(n => $"{n} on main: True"), ran.OrderBy(r => r.Split(' ')[0], StringComparer.Ordinal));
        }

        /// <summary>
        /// Every registration of the app with the head's platform modules, as MainApp makes it,
        /// resolves in the scopes the app begins (the registration walk of AppBootstrapperTests, in
        /// place of its mocked platform services), once the head's bootstrapper initializers have
        /// run as MainActivity runs them.
        /// </summary>
        [Fact]
        public void EveryRegistrationOfTheHeadsModulesResolvesInTheScopesTheAppBegins()
        {
            Headless.Init();
            var bootstrapper = new App(new Autofac.Module[]
            {
                new AndroidApplicationModule(), new AndroidNotificationModule(), new MainAppModule(new MainApp(IntPtr.Zero, JniHandleOwnership.DoNotTransfer))
            }).AppBootstrapper;
            foreach (var initializer in bootstrapper.Container.Resolve<IEnumerable<IBoostrapperAppInitializer>>().OrderByDescending(i => i.Priority))
                initializer.Init();

            // Not there: the plan legend image provider is the plan viewer shown, and none is.
            Assert.Equal(new[] { "IPlanViewerLegendImageProvider" }, AppBootstrapperTests.Unresolved(bootstrapper, typeof(MainApp)));
        }
    }
}
