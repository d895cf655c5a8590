using System;
using System.Collections.Generic;

namespace ApplicationService.Crash.Contract
{
    /// <summary>
    /// A handled error sent to crash reporting, with its tags and extra values.
    /// </summary>
    public interface IErrorInfo
    {
        Exception Exception { get; }

        IErrorTag[] Tags { get; }

        IDictionary<string, string> Extra { get; }
    }

    public interface IErrorTag
    {
        string String { get; }
    }
}
