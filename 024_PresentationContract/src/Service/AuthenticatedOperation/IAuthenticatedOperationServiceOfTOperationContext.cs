namespace Presentation.Contract.Service.AuthenticatedOperation
{
    /// <summary>
    /// An authenticated operation whose authentication gives no result.
    /// </summary>
    public interface IAuthenticatedOperationService<TOperationContext> : IAuthenticatedOperationService<TOperationContext, EmptyAuthenticationResult>
        where TOperationContext : IOperationContext
    {
    }
}
