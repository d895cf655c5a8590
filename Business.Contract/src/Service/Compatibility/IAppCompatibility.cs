/*
 * Maps string keys to minimum supported app version strings.
 */
using System.Collections.Generic;

namespace Business.Contract.Service.Compatibility
{
    public interface IAppCompatibility
    {
        IDictionary<string, string> MinimumAppVersions { get; }
    }
}
