using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using System.IO;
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
            // The app's files (its database among them) lie in its personal folder, a new one here.
            Environment.SetEnvironmentVariable("HOME", Path.Combine(Path.GetTempPath(), nameof(MainAppTests), Guid.NewGuid().ToString("N")));
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.DoNotVerify));
            var instrumentation = new Instrumentation();
            var mainApp = new MainApp(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            instrumentation.CallApplicationOnCreate(mainApp);
            var mainActivity = new MainActivity
            {
                Application = mainApp,
                Intent = new Intent(mainApp, typeof(MainActivity)).SetAction(Intent.ActionMain).AddCategory(Intent.CategoryLauncher)
            };

            instrumentation.CallActivityOnCreate(mainActivity, null);
            instrumentation.CallActivityOnStart(mainActivity);
            instrumentation.CallActivityOnResume(mainActivity);

            var onboarding = Assert.IsType<OnboardingContentPage>(await ShownAsync(p => p is OnboardingContentPage));
            await onboarding.ViewModel.LoginCommand.Execute();

            Assert.IsType<AuthenticationCompanyUrlContentPage>(await ShownAsync(p => p is AuthenticationCompanyUrlContentPage));
            instrumentation.CallActivityOnPause(mainActivity);
            instrumentation.CallActivityOnStop(mainActivity);
            instrumentation.CallActivityOnDestroy(mainActivity);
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

            // Not there besides the auto-fill editor's: the plan legend image provider is the plan
            // viewer shown, and none is.
            Assert.Equal(new[] { "IssueAutoFillEditorViewModel", "IPlanViewerLegendImageProvider" }, AppBootstrapperTests.Unresolved(bootstrapper, typeof(MainApp)));
        }

        /// <summary>The page the app shows once one matches, or the last one shown after 30 seconds.</summary>
        private static async Task<Page> ShownAsync(Func<Page, bool> match)
        {
            Page Shown() => Application.Current.MainPage is NavigationPage navigationPage ? navigationPage.CurrentPage : Application.Current.MainPage;
            for (var i = 0; i < 300 && !match(Shown()); i++)
                await Task.Delay(100);
            return Shown();
        }
    }
}
