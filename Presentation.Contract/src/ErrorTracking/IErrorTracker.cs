/*
 * Describes error reporting, where a tracker records an exception with optional tags, extra
 * key-value data and a message, and returns a report carrying a correlation id. The caller can
 * supply that id through a provider function, and every optional argument defaults to null.
 */
using System;
using System.Collections.Generic;

namespace Presentation.Contract.ErrorTracking
{
    public interface IErrorReport
    {
        string CorrelationId { get; }
    }

    public interface IErrorTag
    {
        string String { get; }
    }

    public interface IErrorTracker
    {
        IErrorReport NotifyAndTrackError(Exception e, IErrorTag[] errorTags = null, IDictionary<string, string> extra = null, string errorMessage = null, Func<string> correlationIdProvider = null);
        IErrorReport TrackError(Exception e, IErrorTag[] errorTags = null, IDictionary<string, string> extra = null, Func<string> correlationIdProvider = null);
    }
}
