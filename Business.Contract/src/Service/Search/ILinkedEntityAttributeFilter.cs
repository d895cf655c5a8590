using System;
using System.Linq.Expressions;

namespace Business.Contract.Service.Search
{
    public interface ILinkedEntityAttributeFilter
    {
        /// <summary>
        /// Linked Entity Type.
        /// Note that if ILinkedEntityAttributeFilter is implemented by ILinkedEntityAttributeFilter{TLinkedEntity} then
        /// a call to <see cref="ILinkedEntityAttributeFilter.LinkedEntityType" /> will return the type specified as TLinkedEntity
        /// </summary>
        Type LinkedEntityType { get; }

        /// <summary>
        /// <b>The use of GenericPredicateExpression instead of a PredicateExpression property is only due to a technical limitation.</b>
        /// 
        /// When implemented in the ILinkedEntityAttributeFilter{TLinkedEntity}, <see cref="GenericPredicateExpression" />
        /// will return a <see cref="LambdaExpression" /> -- casted into <see cref="Expression" /> -- that represents
        /// the first argument of method Where of <see cref="System.Linq.Queryable" />.
        /// That is, a <see cref="Expression" /> with a Func&lt;TLinkedEntity, bool&gt; delegate type where
        /// TLinkedEntity is equal to <see cref="ILinkedEntityAttributeFilter.LinkedEntityType" />.
        /// </summary>
        Expression GenericPredicateExpression { get; }
    }

    /// <summary>
    /// The typed predicate; GenericPredicateExpression exposes the same lambda without a type
    /// parameter.
    /// </summary>
    public interface ILinkedEntityAttributeFilter<TLinkedEntity> : ILinkedEntityAttributeFilter
    {
        Expression<Func<TLinkedEntity, bool>> PredicateExpression { get; }
    }
}
