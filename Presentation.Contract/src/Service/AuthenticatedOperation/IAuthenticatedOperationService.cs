using System;
using System.Threading.Tasks;

namespace Presentation.Contract.Service.AuthenticatedOperation
{
    /// <summary>
    /// Provides APIs for the authenticated operation belongs to the same context.
    /// For example, changing item status with a credential.
    /// </summary>
    public interface IAuthenticatedOperationService<TOperationContext, TAuthenticationResult>
        where TOperationContext : IOperationContext
    {
        /// <summary>
        /// Whether a new credential is required for the given operation context.
        /// </summary>
        /// <param name="context">Operation context which carries a pair of current value and new value.</param>
        /// <returns>Returns <see cref="IObservable{Boolean}" /> that indicates whether a new credential is required.</returns>
        IObservable<bool> ShouldAuthenticate(TOperationContext context);

        /// <summary>
        /// Whether an operation can be authenticated for the given operation context.
        /// </summary>
        /// <param name="context">Operation context which carries a pair of current value and new value.</param>
        /// <returns>Returns <see cref="IObservable{Boolean}" /> that indicates whether an operation can be authenticated.</returns>
        IObservable<bool> CanAuthenticate(TOperationContext context);

        /// <summary>
        /// Executes the operation logic of authenticatig a operation.
        /// This call does not return until the transition is complete.
        /// </summary>
        /// <returns><see cref="Task" /> that indicates an result of authentication.</returns>
        Task<TAuthenticationResult> AuthenticateAsync(TOperationContext context);
    }
}

namespace Presentation.Contract.Service.AuthenticatedOperation
{
    /// <summary>
    /// Authenticated operation whose authentication yields no data.
    /// </summary>
    public interface IAuthenticatedOperationService<TOperationContext> : IAuthenticatedOperationService<TOperationContext, EmptyAuthenticationResult>
        where TOperationContext : IOperationContext
    {
    }
}
