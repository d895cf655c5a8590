using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Data.RealmDatabase.Model;
using Realms;

namespace Data.RealmDatabase
{
    /// <summary>
    /// Rewrites predicates over an entity into predicates over its Realm model: the parameter
    /// becomes a <typeparamref name="TRealmEntity"/>, each property read becomes the Realm property
    /// the mapping names, and reads through another entity use that entity's converter from the
    /// shared registry. With the mapping {Name: Title}, u =&gt; u.Name == "x" becomes
    /// r =&gt; r.Title == "x". An entity value compared in the predicate becomes the stored object
    /// with its Id.
    /// </summary>
    public class ConverterExpressionVisitor<TEntity, TRealmEntity> : ExpressionVisitor, IEntityExpressionMapping
    {
        private readonly IDictionary<Type, ExpressionVisitor> _mappingRegistry;
        private readonly IDictionary<string, string> _propertyMapping;
        private readonly Func<IQueryable<TRealmEntity>> _realmEntities;
        private readonly Dictionary<ParameterExpression, ParameterExpression> _parameters = new Dictionary<ParameterExpression, ParameterExpression>();

        public ConverterExpressionVisitor(
            IDictionary<Type, ExpressionVisitor> mappingRegistry,
            IDictionary<string, string> propertyMapping,
            Func<IQueryable<TRealmEntity>> realmEntities)
        {
            _mappingRegistry = mappingRegistry;
            _propertyMapping = propertyMapping;
            _realmEntities = realmEntities;
        }

        public string MapProperty(string propertyName)
        {
            return _propertyMapping.TryGetValue(propertyName, out var realmPropertyName)
                ? realmPropertyName
                : throw new NotSupportedException($"{typeof(TEntity).Name}.{propertyName} has no property of {typeof(TRealmEntity).Name} to be searched on.");
        }

        public Expression FindRealmEntity(object entity)
        {
            var id = entity?.GetType().GetProperty(nameof(IRealmEntity.Id))?.GetValue(entity) as string;
            var realmEntity = id == null ? default : _realmEntities().AsEnumerable().FirstOrDefault(r => (r as IRealmEntity)?.Id == id);
            return Expression.Constant(realmEntity, typeof(TRealmEntity));
        }

        protected override Expression VisitLambda<T>(Expression<T> node)
        {
            if (node.Parameters.Count == 1 && node.Parameters[0].Type == typeof(TEntity))
            {
                var parameter = Expression.Parameter(typeof(TRealmEntity), node.Parameters[0].Name);
                _parameters[node.Parameters[0]] = parameter;
                return Expression.Lambda(Visit(node.Body), parameter);
            }

            return base.VisitLambda(node);
        }

        protected override Expression VisitParameter(ParameterExpression node)
        {
            return _parameters.TryGetValue(node, out var parameter) ? parameter : node;
        }

        protected override Expression VisitMember(MemberExpression node)
        {
            if (node.Expression != null && ReadsParameter(node.Expression) && Mapping(node.Expression.Type) is IEntityExpressionMapping mapping)
            {
                return Expression.Property(Visit(node.Expression), mapping.MapProperty(node.Member.Name));
            }

            if (!ReadsParameter(node) && Mapping(node.Type) is IEntityExpressionMapping valueMapping)
            {
                return valueMapping.FindRealmEntity(Expression.Lambda<Func<object>>(Expression.Convert(node, typeof(object))).Compile()());
            }

            // A read through a mapped entity's own property reaches the Realm type's property of that name.
            var expression = Visit(node.Expression);
            return expression != null && expression.Type != node.Expression.Type
                ? Expression.Property(expression, node.Member.Name)
                : node.Update(expression);
        }

        protected override Expression VisitUnary(UnaryExpression node)
        {
            // A conversion of a nullable entity property ((int) i.Number, an int?) converts the Realm type's
            // property of that name, which may be plain (int).
            var operand = Visit(node.Operand);
            return operand != null && operand.Type != node.Operand.Type
                ? Expression.MakeUnary(node.NodeType, operand, node.Type)
                : node.Update(operand);
        }

        protected override Expression VisitBinary(BinaryExpression node)
        {
            // An enum compared with the string the Realm type keeps it as (its code, the value's name in lower case,
            // as ScanningType's "qrcode"): the string is compared with the value's name, in any case.
            if (node.Left is UnaryExpression { NodeType: ExpressionType.Convert } enumLeft && enumLeft.Operand.Type.IsEnum
                && node.Right is UnaryExpression { NodeType: ExpressionType.Convert } enumRight && enumRight.Operand.Type == enumLeft.Operand.Type
                && Visit(enumLeft.Operand) is { } code && code.Type == typeof(string)
                && (node.NodeType == ExpressionType.Equal || node.NodeType == ExpressionType.NotEqual))
            {
                var name = Expression.Call(Expression.Convert(Visit(enumRight.Operand), typeof(object)), nameof(ToString), null);
                Expression equal = Expression.Call(typeof(string).GetMethod(nameof(string.Equals), new[] { typeof(string), typeof(string), typeof(StringComparison) }), code, name, Expression.Constant(StringComparison.OrdinalIgnoreCase));
                return node.NodeType == ExpressionType.Equal ? equal : Expression.Not(equal);
            }

            var left = Visit(node.Left);
            var right = Visit(node.Right);
            if (left.Type != right.Type && Nullable.GetUnderlyingType(left.Type) == right.Type)
            {
                right = Expression.Convert(right, left.Type);
            }
            else if (left.Type != right.Type && Nullable.GetUnderlyingType(right.Type) == left.Type)
            {
                left = Expression.Convert(left, right.Type);
            }

            return left.Type == node.Left.Type && right.Type == node.Right.Type
                ? node.Update(left, node.Conversion, right)
                : Expression.MakeBinary(node.NodeType, left, right);
        }

        private IEntityExpressionMapping Mapping(Type entityType)
        {
            return entityType == typeof(TEntity)
                ? this
                : _mappingRegistry.TryGetValue(entityType, out var visitor) ? visitor as IEntityExpressionMapping : null;
        }

        private bool ReadsParameter(Expression node)
        {
            while (node is MemberExpression || node is UnaryExpression)
            {
                node = node is MemberExpression member ? member.Expression : ((UnaryExpression)node).Operand;
            }

            return node is ParameterExpression parameter && _parameters.ContainsKey(parameter);
        }
    }

    /// <summary>
    /// What <see cref="ConverterExpressionVisitor{TEntity, TRealmEntity}"/> knows of one entity type.
    /// </summary>
    public interface IEntityExpressionMapping
    {
        /// <summary>
        /// The Realm property that stands for the entity property <paramref name="propertyName"/>.
        /// </summary>
        string MapProperty(string propertyName);

        /// <summary>
        /// The stored object of <paramref name="entity"/>, found by its Id, as a constant.
        /// </summary>
        Expression FindRealmEntity(object entity);
    }
}
