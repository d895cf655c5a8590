namespace Presentation.Contract.Service.AuthenticatedOperation
{
    /// <summary>
    /// Result of an authentication that yields no data; success is the absence of an exception.
    /// </summary>
    public struct EmptyAuthenticationResult
    {
    }
}
