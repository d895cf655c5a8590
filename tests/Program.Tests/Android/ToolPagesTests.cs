using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Diagnostic;
using Program.Tests.Views;
using TalreRen.Forms.Droid;
using TalreRen.Forms.Droid.Manager;
using TalreRen.Forms.View.Diagnostic;
using TalreRen.Forms.View.Onboarding;
using Xunit;

namespace Program.Tests.Android
{
    /// <summary>
    /// The settings, credits, app diagnostic, dashboard and debug pages, from the start.
    /// </summary>
    [Collection(nameof(InputPopupTests))]
    public class ToolPagesTests
    {
        /// <summary>
        /// The app's diagnostics shortcut, tapped once the app has run, opens the diagnostic page,
        /// whose "export app metadata" shares the metadata encrypted with the project's public key:
        /// the AES key and IV, each sealed in one 2048-bit RSA block, then the cipher text.
        /// </summary>
        [Fact]
        public async Task ExportingAppMetadataSharesItEncrypted()
        {
            using var program = RunningProgram.Start();
            await program.ShownAsync<OnboardingContentPage>();
            program.Dispose();
            var shortcut = new MainActivity
            {
                Application = program.MainApp,
                Intent = new Intent(program.MainApp, typeof(MainActivity)).SetAction(AppActionManager.AppActionIntentAction).PutExtra(AppActionManager.AppActionIdExtraKey, AppActionManager.AppDiagnosticsActionId)
            };
            new Instrumentation().CallActivityOnCreate(shortcut, null);

            var page = await program.ShownAsync<AppDiagnosticContentPage>();
            var shared = Xamarin.Essentials.Share.Requests.Count;
            await program.TapAsync((System.Windows.Input.ICommand)page.ViewModel.Actions.SelectMany(g => g).Single(a => a.Name == Strings.AppDiagnosticExportAppMetaDataActionTitle).Command);

            for (var i = 0; i < 100 && Xamarin.Essentials.Share.Requests.Count == shared; i++)
                await Task.Delay(100);
            var text = Assert.IsType<Xamarin.Essentials.ShareTextRequest>(Xamarin.Essentials.Share.Requests.Last()).Text;
            var parts = text.Split(';');
            Assert.Equal(3, parts.Length);
            Assert.All(new[] { parts[0].TrimStart('['), parts[1].TrimEnd(']') }, sealedKey => Assert.Equal(256, Convert.FromBase64String(sealedKey).Length));
            Assert.NotEmpty(Convert.FromBase64String(parts[2]));
        }
    }
}
