namespace Presentation.Contract.Service.DeepLink.Context
{
    /// <summary>
    /// This interface represents an attribute of a deep link.
    /// </summary>
    public interface IDeepLinkAttribute
    {
    }
}
