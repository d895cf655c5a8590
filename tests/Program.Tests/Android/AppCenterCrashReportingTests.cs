/*
 * Configures App Center, starts the crash-reporting service with a log provider over the text
 * "started", and runs the diagnostic error scenario through it. The tracked error is then found by
 * its message among Crashes.TrackedErrors, and its tags property and ordered attachments are
 * checked.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ApplicationService.Crash.AppCenter.Service;
using Microsoft.AppCenter.Crashes;
using Presentation.Implementation.Presentation.Service.Diagnostic.Scenario;
using Xunit;

namespace Program.Tests.Android
{
    /// <summary>
    /// Errors reported to App Center's crash service are kept with their tags and attachments.
    /// </summary>
    public class AppCenterCrashReportingTests
    {
        [Fact]
        public async Task TheDiagnosticErrorIsKeptWithItsTagsAndTheCurrentLog()
        {
            global::Microsoft.AppCenter.AppCenter.Configure("app-secret");
            var service = AppCenterCrashReportingService.GetInstance();
            // The delegate builds a new reader over the UTF-8 text "started", which the Log
            // attachment must carry.
            await service.InitAsync(currentLogProviderDelegate: () => new StreamReader(new MemoryStream(System.Text.Encoding.UTF8.GetBytes("started"))));

            await new CrashReportingReportErrorDiagnosticScenario(service).RunAsync();

            // Last is used instead of Single, so an earlier error with the same message in the
            // same process does not fail the test.
            var error = Crashes.TrackedErrors.Last(e => e.Exception.Message == "CrashReportingReportErrorDiagnosticScenario: Test");
            Assert.Equal("DiagnosticScenario", error.Properties["Tags"]);
            // Attachment order is part of the check, which is why index 1 below is the Log
            // attachment.
            Assert.Equal(new[] { "Environment", "Log", "Exception" }, error.Attachments.Select(a => a.FileName));
            Assert.Equal("started", error.Attachments[1].Text);
        }
    }
}
