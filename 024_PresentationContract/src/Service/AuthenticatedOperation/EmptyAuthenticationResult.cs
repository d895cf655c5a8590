namespace Presentation.Contract.Service.AuthenticatedOperation
{
    /// <summary>
    /// The result of an authentication that carries no data: success is returning without throwing.
    /// </summary>
    public struct EmptyAuthenticationResult
    {
    }
}
