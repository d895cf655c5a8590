/*
 * Field data condition that tests the value with a predicate. It can also test metadata strings
 * and choose whether empty values get evaluated.
 */
using System;
using System.Linq.Expressions;
using Business.Contract.Model.Common.Field;

namespace Business.Contract.Service.Search
{
    public interface IPredicateFieldDataConditionFilter : IFieldDataConditionFilter
    {
        Type FieldValueType { get; }
        bool EvaluateForEmptyValue { get; }

        /// <summary>
        /// Untyped form of the builder's value predicate. Its TValue is given by FieldValueType.
        /// </summary>
        Expression GenericValuePredicateExpression { get; }
        Expression<Func<string, bool>> MetaDataPredicateExpression { get; }
    }
}
