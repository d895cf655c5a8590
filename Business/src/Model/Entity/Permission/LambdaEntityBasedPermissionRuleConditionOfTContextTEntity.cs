/*
 * Builds a permission condition from two delegates: one picks an entity out of the permission
 * context, and the other turns that entity into an observable yes/no. Evaluate turns null
 * contexts, wildcard entities and null entities into single-value observables without calling the
 * lambda. Two flags decide whether nulls are refused.
 */
using System;
using System.Reactive.Linq;
using Business.Contract.Model.Permission;
using Business.Contract.Service.Permission.PermissionContext;
using Common.Extension;

namespace Business.Model.Entity.Permission
{
  internal class LambdaEntityBasedPermissionRuleCondition<TContext,TEntity>:IPermissionRuleCondition<TContext> 
    where TContext:class,IPermissionContext
  {
    private readonly Func<TContext,TEntity> _entitySelector;
    private readonly Func<TEntity,IObservable<bool>> _lambda;
    private readonly bool _nullEntityShouldEvaluateAsFalse;
    private readonly bool _nullContextShouldEvaluateAsFalse;

    public LambdaEntityBasedPermissionRuleCondition(
      Func<TContext,TEntity> entitySelector,
      Func<TEntity,IObservable<bool>> lambda,
      bool nullEntityShouldEvaluateAsFalse=true,
      bool nullContextShouldEvaluateAsFalse=true
    )
    {
      entitySelector.AssertNotNull(nameof(entitySelector));
      lambda.AssertNotNull(nameof(lambda));
      _entitySelector = entitySelector;
      _lambda = lambda;
      _nullEntityShouldEvaluateAsFalse = nullEntityShouldEvaluateAsFalse;
      _nullContextShouldEvaluateAsFalse = nullContextShouldEvaluateAsFalse;
    }

    public IObservable<bool> Evaluate(TContext context)
    {
      if (context == null && _nullContextShouldEvaluateAsFalse)
      {
        return Observable.Return(false);
      }
      // This is reached with a null context when nullContextShouldEvaluateAsFalse is false, so in
      // that case the selector must tolerate null.
      var entity = _entitySelector(context);
      // Checked before the null test. A null entity never passes this type check, so wildcards
      // grant access regardless of the null flags.
      if(entity is IPermissionConditionWildcardEntity)
      {
        return Observable.Return(true);
      }
      if (entity == null && _nullEntityShouldEvaluateAsFalse)
      {
        return Observable.Return(false);
      }
      return _lambda(entity);
    }
  }
}
