/*
 * Wraps a delegate that maps a permission context to an observable boolean, so a rule condition
 * can be answered asynchronously. Evaluate either answers a null context with a single false value
 * or passes the context to the delegate.
 */
using System;
using System.Reactive;
using Business.Contract.Model;
using Business.Contract.Model.Permission;
using Business.Contract.Service.Permission.PermissionContext;
using Common.Extension;
using System.Reactive.Linq;

namespace Business.Model.Entity.Permission
{
    /// <summary>
    /// Represents a permission rule condition referred to an entity, applied on a role.
    /// </summary>
    internal class LambdaEntityBasedPermissionRuleCondition<TContext> : IPermissionRuleCondition<TContext> where TContext : class, IPermissionContext
    {

        private readonly Func<TContext, IObservable<Boolean>> _lambda;

        /// <summary>
        /// When true (the default), a null context yields false without calling the delegate; when
        /// false, the delegate receives null and must handle it.
        /// </summary>
        private readonly bool _nullContextShouldEvaluateAsFalse;

        /// <inheritdoc />
        public LambdaEntityBasedPermissionRuleCondition(Func<TContext, IObservable<Boolean>> lambda, bool nullContextShouldEvaluateAsFalse = true)
        {
            lambda.AssertNotNull(nameof(lambda));

            _lambda = lambda;
            _nullContextShouldEvaluateAsFalse = nullContextShouldEvaluateAsFalse;
        }

        /// <inheritdoc />
        public IObservable<Boolean> Evaluate(TContext context)
        {
            if (context == null && _nullContextShouldEvaluateAsFalse)
            {
                return Observable.Return(false);
            }

            // The delegate runs on every call and its observable is returned unchanged.
            return _lambda(context);
        }
    }
}
