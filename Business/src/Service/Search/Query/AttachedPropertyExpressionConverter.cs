/*
 * Rewrites a predicate written against an attached property type into one over the owning Realm
 * entity. The constructor takes a selector such as e => e.Prop. VisitLambda replaces each
 * single-parameter lambda over the attached type with a lambda over a fresh entity parameter, and
 * VisitMember turns each member read on the old parameter into the same member read through the
 * selector body. Two stacks pair each replaced parameter with its substitute, so nested lambdas
 * use the innermost pair. For x => x.Name == "a" the result is p => p.Prop.Name == "a".
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Business.Service.Search.Query
{
    public class AttachedPropertyExpressionConverter<TRealmEntity, TRealmAttachedProperty>
        : ExpressionVisitor
    {
        private readonly Expression<Func<TRealmEntity, TRealmAttachedProperty>> _attachedPropertySelector;
        private Stack<ParameterExpression> _originalParameterStack;
        private Stack<ParameterExpression> _newParameterStack;

        public AttachedPropertyExpressionConverter(
            Expression<Func<TRealmEntity, TRealmAttachedProperty>>
                attachedPropertySelector)
        {
            _attachedPropertySelector = attachedPropertySelector;

            // A null selector fails the pattern match and is rejected here as well, and any body
            // that is not a member access, such as a method call, throws.
            if (!(attachedPropertySelector is LambdaExpression lambdaExpression)
                || !(lambdaExpression.Body is MemberExpression))
            {
                throw new ArgumentException(
                    $"{nameof(attachedPropertySelector)} should only select a property of the main entity");
            }

            _originalParameterStack = new Stack<ParameterExpression>();
            _newParameterStack = new Stack<ParameterExpression>();
        }

        public override Expression Visit(
            Expression node)
        {
            return base.Visit(node);
        }

        protected override Expression VisitLambda<T>(
            Expression<T> node)
        {
            if (node is LambdaExpression lambdaExpression
                && lambdaExpression.Parameters.Count == 1
                && lambdaExpression.Parameters[0].Type == typeof(TRealmAttachedProperty))
            {
                var newParameter = Expression.Parameter(typeof(TRealmEntity));

                // Both parameters are pushed before the body is visited so VisitMember and
                // VisitParameter can see them, and popped afterwards so an enclosing lambda gets
                // its own pair back.
                _originalParameterStack.Push(lambdaExpression.Parameters[0]);
                _newParameterStack.Push(newParameter);

                var result = Expression.Lambda(
                    Visit(lambdaExpression.Body),
                    new[]
                    {
                        newParameter
                    });

                _originalParameterStack.Pop();
                _newParameterStack.Pop();

                return result;
            }

            return base.VisitLambda<T>(node);
        }

        protected override Expression VisitInvocation(
            InvocationExpression node)
        {
            if (node.Arguments.Count == 1
                && node.Arguments[0].Type == typeof(TRealmAttachedProperty))
            {
                // The invoked expression is visited first, then its single attached-type argument
                // is replaced by a fresh entity parameter; when the two type arguments differ, the
                // rebuilt call no longer matches this case.
                var newParameter = Expression.Parameter(typeof(TRealmEntity));

                return Visit(
                    Expression.Invoke(
                        Visit(node.Expression),
                        new[]
                        {
                            newParameter
                        }));
            }

            return base.VisitInvocation(node);
        }

        protected override Expression VisitParameter(
            ParameterExpression node)
        {
            // Only the selector's own parameter is replaced, which happens while VisitMember
            // visits the selector body; it takes the substitute of the innermost converted lambda.
            if (node == _attachedPropertySelector.Parameters[0])
            {
                return _newParameterStack.Peek();
            }

            return base.VisitParameter(node);
        }

        protected override Expression VisitMember(
            MemberExpression node)
        {
            // Peek assumes a converted lambda is being visited; with empty stacks it throws
            // InvalidOperationException.
            if (node.NodeType == ExpressionType.MemberAccess
                && node.Expression == _originalParameterStack.Peek())
            {
                // The old parameter becomes the rewritten selector body, so x.Name turns into
                // p.Prop.Name.
                var conversion = Expression.MakeMemberAccess(
                    Visit(_attachedPropertySelector.Body),
                    node.Member);
                return Visit(conversion);
            }

            return base.VisitMember(node);
        }
    }
}
