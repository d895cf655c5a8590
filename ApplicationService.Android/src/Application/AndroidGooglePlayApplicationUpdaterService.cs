/*
 * Decides whether a newer version of this app is listed on the Play Store by fetching the app's
 * public listing page and pulling a version string out of its HTML. CheckForUpdateAsync hands back
 * a detail object at once. A background task then gets the listed version through
 * GetLatestVersionNumberAsync and TryExtractVersion, stores it in that detail and asks the
 * injected comparer whether the installed version is older. The nested detail class opens the
 * store app for updating, or the store web page when no store app can take the request.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ApplicationService.Contract.Application;
using Common.Extension;

namespace ApplicationService.Android.Application;

public class AndroidGooglePlayApplicationUpdaterService : IApplicationUpdaterService
{
    private readonly IApplicationService _applicationService;
    private readonly IApplicationVersionComparer _applicationVersionComparer;

    public AndroidGooglePlayApplicationUpdaterService(IApplicationService applicationService, IApplicationVersionComparer applicationVersionComparer)
    {
        applicationService.AssertNotNull(nameof(applicationService));
        applicationVersionComparer.AssertNotNull(nameof(applicationVersionComparer));
        _applicationService = applicationService;
        _applicationVersionComparer = applicationVersionComparer;
    }

    /// <summary>
    /// The out detail is set before the task runs, so its ApplicationVersionNumber stays unset
    /// until the returned task completes. An update is reported only when the comparer ranks the
    /// installed version below the listed one.
    /// </summary>
    public Task<bool> CheckForUpdateAsync(out IApplicationUpdateDetail? applicationUpdateDetail)
    {
        var applicationUpdateDetailImpl = new ApplicationUpdateDetail(PackageName);
        applicationUpdateDetail = applicationUpdateDetailImpl;
        return Task.Run(async () =>
        {
            var latestVersionNumber = await GetLatestVersionNumberAsync();
            applicationUpdateDetailImpl.ApplicationVersionNumber = latestVersionNumber;

            return _applicationVersionComparer.Compare(_applicationService.ApplicationVersion, latestVersionNumber) < 0;
        });
    }

    private string PackageName => global::Android.App.Application.Context.PackageName!;

    private async Task<string> GetLatestVersionNumberAsync()
    {
        var versionNumber = string.Empty;
        var packageName = PackageName;
        // The ticks value and the no-cache header keep a cached copy from being served. The store is Google Play,
        // or the one the PROGRAM_STORE_URL setting names (where the host reaches no Google Play).
        var store = Environment.GetEnvironmentVariable("PROGRAM_STORE_URL") ?? "https://play.google.com/";
        // For package "a.b" this gives the store URL plus "store/apps/details?id=a.b&hl=en&_rand="
        // and the current tick count. The hl=en part asks for the English page, which the "Current
        // Version" pattern in TryExtractVersion is written against.
        var url = $"{store}store/apps/details?id={packageName}&hl=en&_rand={DateTime.Now.Ticks}";

        using var request = new HttpRequestMessage(HttpMethod.Get, url);
        using var handler = new HttpClientHandler();
        using var httpClient = new HttpClient(handler);

        httpClient.DefaultRequestHeaders.CacheControl = new System.Net.Http.Headers.CacheControlHeaderValue
        {
            NoCache = true
        };

        using var responseMsg = await httpClient.SendAsync(request);

        // A failed status and a page with no recognisable version both end in an exception, which
        // faults the task returned by CheckForUpdateAsync.
        if (!responseMsg.IsSuccessStatusCode)
            throw new Exception($"Error connecting to the Play Store. Url={url}.");

        var htmlContent = responseMsg.Content == null
            ? null
            : await responseMsg.Content.ReadAsStringAsync();

        if (!TryExtractVersion(htmlContent, out versionNumber))
            throw new Exception($"Cannot extract app version from Play Store listing page: Url={url}.");

        return versionNumber;
    }

    private bool TryExtractVersion(string htmlContent, out string version)
    {
        // First looks for a version embedded in the page data as [["major.minor.patch"]]. The
        // pattern has no capture groups, so a hit has exactly one group, the whole match.
        var match = Regex.Match(htmlContent, @"\[\[""\d+.\d+.\d+""\]\]");

        if (match.Groups.Count == 1 && match.Groups.Cast<Group>().FirstOrDefault()!.Success)
        {
            // Brackets and quotes are stripped, so [["2.3.4"]] becomes 2.3.4.
            version = match.Value.
                Replace("[", "").Replace("]", "").
                Replace("\"", "");
            return true;
        }

        // Fallback for a layout where the version follows a "Current Version" label. The one
        // capture group takes that text, so a hit has two groups in all.
        match = Regex.Match(htmlContent, "<div[^>]*>Current Version</div>" +
            @"<span[^>]*><div[^>]*><span[^>]*>(.*?)<");

        if (match.Groups.Count == 2 && match.Groups.Cast<Group>().FirstOrDefault()!.Success)
        {
            // The captured text is the version, without the surrounding HTML tags.
            version = match.Groups[1].Value.Trim();
            return true;
        }

        // Neither pattern matched, and the caller turns false into an exception.
        version = string.Empty;
        return false;
    }

    private class ApplicationUpdateDetail : IApplicationUpdateDetail
    {
        private readonly string _packageName;

        public ApplicationUpdateDetail(string packageName)
        {
            _packageName = packageName;
        }

        public string ApplicationVersionNumber { get; set; }

        /// <summary>
        /// Declining needs no action, so the method completes at once.
        /// </summary>
        public Task DenyUpdateAsync()
        {
            return Task.CompletedTask;
        }

        public Task UpdateAppAsync()
        {
            // The market URI is tied to the Play Store app's package. If that activity is missing,
            // ActivityNotFoundException leads to the same listing opened over https instead.
            try
            {
                var intent = new global::Android.Content.Intent(
                    global::Android.Content.Intent.ActionView, global::Android.Net.Uri.Parse("market://details?id=" + _packageName));
                intent.SetPackage("com.android.vending");
                // NewTask is set because the intent is started from the application context, not
                // from an activity.
                intent.SetFlags(global::Android.Content.ActivityFlags.NewTask);
                global::Android.App.Application.Context.StartActivity(intent);
            }
            catch (global::Android.Content.ActivityNotFoundException)
            {
                var intent = new global::Android.Content.Intent(
                    global::Android.Content.Intent.ActionView,
                    global::Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=" + _packageName));
                intent.SetFlags(global::Android.Content.ActivityFlags.NewTask);
                global::Android.App.Application.Context.StartActivity(intent);
            }

            return Task.FromResult(true);
        }
    }
}
