using System.Collections.Generic;

namespace Presentation.Contract.Service.DeepLink.Context
{
    /// <summary>
    /// This interface represents deep link.
    /// </summary>
    public interface IDeepLinkContext
    {
        /// <summary>
        /// Gets the attributes related to the deep link context.
        /// </summary>
        IEnumerable<IDeepLinkAttribute> Attributes { get; }
    }
}
