/*
 * Checks that the configured server base URL is an absolute URI and that a GET to its root gets a
 * reply. A 2xx or 4xx status counts as success and logs the requested URI. Any other status makes
 * EnsureSuccessStatusCode throw, and the catch block turns that into a failure entry. Connection
 * errors end up there too, and every result carries Critical severity.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Common.Http.Contract;
using Common.Extension;
using Presentation.Contract.Icon;
using Presentation.Contract.Manager;
using Presentation.Contract.Service.Diagnostic;
using Presentation.Icon;

namespace Presentation.Implementation.Presentation.Service.Diagnostic.Scenario
{
    public class ServerReachableDiagnosticScenario :
        IDiagnosticScenario
    {
        private readonly IConfigurationManager _configurationManager;
        private readonly IHttpClientFactory _httpClientFactory;
        private const Severity _severity = Severity.Critical;

        public ServerReachableDiagnosticScenario(
            IConfigurationManager configurationManager,
            IHttpClientFactory httpClientFactory)
        {
            configurationManager.AssertNotNull(nameof(configurationManager));
            httpClientFactory.AssertNotNull(nameof(httpClientFactory));

            _configurationManager = configurationManager;
            _httpClientFactory = httpClientFactory;
        }

        public string Title =>
            Resources.i18n.Strings.DiagnosticServerReachableDiagnosticScenarioTitle;

        public IFontBasedIcon Icon => MaterialDesignIconsHelper.FromCode("mdi-server-network");

        public string Description =>
            Resources.i18n.Strings.DiagnosticReachableServerDiagnosticScenarioDescription;

        public async Task<IDiagnosticScenarioResult> RunAsync()
        {
            try
            {
                var successLogs = new List<string>();
                var failureLogs = new List<string>();

                // A relative or unparseable URL yields a failure log without sending any request.
                var serverBaseURL = _configurationManager.ServerBaseURL;
                if (Uri.TryCreate(serverBaseURL, UriKind.Absolute, out var uri))
                {
                    var httpClient = _httpClientFactory.Create();
                    httpClient.BaseAddress = uri;

                    var responseMessage = await httpClient.GetAsync("/");

                    var statusCode = (int)responseMessage.StatusCode;
                    // A 2xx or 4xx status code means that we are talking to a server.
                    if (statusCode >= 200 && statusCode < 300 ||
                        statusCode >= 400 && statusCode < 500)
                    {
                        successLogs.Add($"Server responded to query: {responseMessage.RequestMessage.RequestUri.AbsoluteUri}");
                    }
                    else
                    {
                        // Reached for statuses such as 302 or 503. EnsureSuccessStatusCode throws
                        // for any non-2xx status, so the catch block records the failure.
                        responseMessage.EnsureSuccessStatusCode();
                    }
                }
                else
                {
                    failureLogs.Add($"Incorrect base url: {serverBaseURL}");
                }

                return DiagnosticScenarioResult.From(successLogs, failureLogs, _severity);
            }
            catch (Exception exc)
            {
                // Network errors and timeouts from GetAsync, and the status error thrown above,
                // all end here as a single failure entry holding the exception text.
                var failureLogs = new List<string>
                {
                    exc.ToString()
                };

                return DiagnosticScenarioResult.From(new List<string>(), failureLogs, _severity);
            }
        }
    }
}
