/*
 * Adapts the App Center Crashes SDK to the ICrashReportingService contract. InitAsync requires App
 * Center to be configured already, stores the log and metadata provider delegates, and installs
 * two SDK callbacks: one asks the handling delegate whether a crash report is sent, the other
 * attaches environment metadata and the previous-session log. TrackError sends handled errors with
 * metadata, the current log, the exception text and a Tags property. Each attachment helper
 * swallows provider failures and substitutes fixed placeholder text, so a failing delegate cannot
 * stop a report.
 */
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApplicationService.Crash.Contract;
using ApplicationService.Crash.Contract.Service;
using Microsoft.AppCenter;

namespace ApplicationService.Crash.AppCenter.Service;

public class AppCenterCrashReportingService : ICrashReportingService, IDisposable
{
    private enum LogType
    {
        Current,
        Last
    }

    /// <summary>
    /// Shared instance, created on the first GetInstance call and reused afterwards.
    /// </summary>
    private static AppCenterCrashReportingService _instance;
    /// <summary>
    /// Null until InitAsync runs; a null delegate makes its attachment fall back to the placeholder
    /// text.
    /// </summary>
    private MetaDataAttachmentDelegate _metaDataAttachmentDelegate;
    private LastLogProviderDelegate _lastLogProviderDelegate;
    private CurrentLogProviderDelegate _currentLogProviderDelegate;

    public static AppCenterCrashReportingService GetInstance()
    {
        if (_instance == null)
        {
            _instance = new AppCenterCrashReportingService();
        }

        return _instance;
    }

    internal AppCenterCrashReportingService()
    {
    }

    /// <summary>
    /// Blocks on the SDK's asynchronous query so the contract can expose a synchronous property.
    /// </summary>
    public bool IsEnabled => Crashes.IsEnabledAsync().ConfigureAwait(false).GetAwaiter().GetResult();

    public Task<bool> HasCrashedInLastSessionAsync() => Crashes.HasCrashedInLastSessionAsync();

    public Task InitAsync(bool isEnabled = true, HandlingDelegate handlingDelegate = null,
        MetaDataAttachmentDelegate attachmentDelegate = null,
        LastLogProviderDelegate lastLogProviderDelegate = null,
        CurrentLogProviderDelegate currentLogProviderDelegate = null)
    {
        if (!global::Microsoft.AppCenter.AppCenter.Configured)
        {
            throw new Exception("App center should be initialized first");
        }

        // The default handler returns Default for every report, so ShouldProcessErrorReport
        // returns true and every crash is sent.
        handlingDelegate ??= _ => Task.FromResult(ReportHandling.Default);
        // Returning null here makes the metadata attachment use the placeholder text.
        attachmentDelegate ??= _ => null;
        _metaDataAttachmentDelegate = attachmentDelegate;
        _lastLogProviderDelegate = lastLogProviderDelegate;
        _currentLogProviderDelegate = currentLogProviderDelegate;
        // Not awaited, so InitAsync completes without waiting for the enabled state to be applied.
        Crashes.SetEnabledAsync(isEnabled);
        Crashes.ShouldProcessErrorReport = (report) =>
        {
            // Blocks the SDK callback on the asynchronous handler; any result other than Default
            // causes the report to be skipped.
            var handling = handlingDelegate(new ErrorReportAdapter(report)).Result;
            return handling == ReportHandling.Default;
        };
        Crashes.GetErrorAttachments = (report) =>
        {
            var metaData = GetMetaDataAttachment(new ErrorReportAdapter(report));
            // Crash reports use the last-session log provider, while TrackError uses the
            // current-session one.
            var lastLog = GetLogAttachment(LogType.Last);
            return new ErrorAttachmentLog[]
                { metaData, lastLog };
        };

        return Task.CompletedTask;
    }

    public void TrackError(IErrorInfo errorInfo)
    {
        // No SDK report exists for handled errors, so the metadata delegate receives null and must
        // accept it.
        var metaData = GetMetaDataAttachment(null);
        var currentLog = GetLogAttachment(LogType.Current);
        var exceptionText = GetExceptionTextAttachment(errorInfo.Exception);
        var properties = errorInfo.Extra ?? new Dictionary<string, string>();
        var tags = errorInfo.Tags ?? Array.Empty<IErrorTag>();
        var tagsStrings = tags.Select((t) => t.String).ToArray();
        // Tags are joined with ';', for example tags "ui" and "net" give "ui;net", or an empty
        // string when there are none; Extra must not already hold a "Tags" key, since ToDictionary
        // throws on duplicates.
        properties = properties.Append(new KeyValuePair<string, string>("Tags", String.Join(';', tagsStrings)))
            .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        Crashes.TrackError(errorInfo.Exception, properties, new ErrorAttachmentLog[]
        {
            metaData,
            currentLog,
            exceptionText
        });
    }

    public void GenerateTestCrash()
    {
    }

    public void SetUserId(string userId)
    {
        global::Microsoft.AppCenter.AppCenter.SetUserId(userId);
    }

    /// <summary>
    /// Exposes only the report's Id and stack trace to contract delegates.
    /// </summary>
    private class ErrorReportAdapter : IErrorReport
    {
        private readonly ErrorReport _errorReport;

        public ErrorReportAdapter(ErrorReport errorReport)
        {
            _errorReport = errorReport;
        }

        public string Id => _errorReport.Id;
        public string StackTrace => _errorReport.StackTrace;
    }

    private ErrorAttachmentLog GetExceptionTextAttachment(Exception exception)
    {
        string? exceptionString = null;
        try
        {
            // A throwing ToString is swallowed and replaced by the placeholder below.
            exceptionString = exception.ToString();
        }
        catch
        {
        }

        exceptionString ??= "Failed to provide.";
        return ErrorAttachmentLog.AttachmentWithText(exceptionString, "Exception");
    }

    private ErrorAttachmentLog GetMetaDataAttachment(IErrorReport? errorReport)
    {
        string? metaData = null;
        try
        {
            metaData = _metaDataAttachmentDelegate?.Invoke(errorReport);
        }
        catch
        {
        }

        metaData ??= "Failed to provide.";
        return ErrorAttachmentLog.AttachmentWithText(metaData, "Environment");
    }

    private ErrorAttachmentLog GetLogAttachment(LogType logType)
    {
        string? log = null;
        try
        {
            // The using statement disposes the reader returned by the provider, so the provider
            // hands over ownership of it; a null reader is skipped.
            using var streamReader = logType switch
            {
                LogType.Current => _currentLogProviderDelegate?.Invoke(),
                LogType.Last => _lastLogProviderDelegate?.Invoke(),
                _ => null
            };
            log = streamReader?.ReadToEnd();
        }
        catch
        {
        }

        // Used when the provider is missing, returns null, or throws.
        log ??= "Failed to provide.";
        return ErrorAttachmentLog.AttachmentWithText(log, "Log");
    }

    public void Dispose()
    {
    }
}
