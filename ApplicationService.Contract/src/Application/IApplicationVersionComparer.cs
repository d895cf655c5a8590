using System.Collections.Generic;

namespace ApplicationService.Contract.Application
{
    /// <summary>
    /// Orders application version strings such as "1.10.2".
    /// </summary>
    public interface IApplicationVersionComparer : IComparer<string>
    {
    }
}
