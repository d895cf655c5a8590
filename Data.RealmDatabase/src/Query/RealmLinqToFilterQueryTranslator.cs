/*
 * Turns a LINQ predicate into the text of a Realm query. Predicate recurses through AND, OR and
 * NOT and sends comparisons to Comparison and method calls to Call. These share a set of helpers:
 * Strip removes casts and inlines invoked selectors, IsPath decides whether an expression reads
 * the parameter, Path spells a member chain as dotted text, Evaluate runs everything else now, and
 * Literal writes the resulting values. The class has no fields, so one instance can translate any
 * number of expressions.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Data.RealmDatabase.Model;

namespace Data.RealmDatabase.Query
{
    /// <summary>
    /// Writes a predicate over a Realm model as a Realm query string, as Filter reads it: member
    /// paths from the parameter (or a selector invoked on it), comparisons, AND, OR, NOT, the string tests Contains, StartsWith
    /// and EndsWith and Equals (case-insensitive when given an ignore-case comparison), Contains on a
    /// list of values (IN) and on a list property (ANY). Parts that do not read the parameter are evaluated into literals; a stored
    /// object is compared by its Id.
    /// </summary>
    public class RealmLinqToFilterQueryTranslator
    {
        /// <summary>
        /// Accepts either a whole lambda or a bare body. Parameters are never matched against the
        /// lambda's own, so any parameter reached by a member chain counts.
        /// </summary>
        public string Translate(Expression expression)
        {
            return Predicate(expression is LambdaExpression lambda ? lambda.Body : expression);
        }

        /// <summary>
        /// Each AND or OR is wrapped in parentheses, which keeps the C# grouping: x.IsDraft
        /// &amp;&amp; (a || b) becomes "(IsDraft == true AND (… OR …))". A bare bool path is
        /// written as "== true".
        /// </summary>
        private string Predicate(Expression node)
        {
            switch (node)
            {
                case BinaryExpression binary when node.NodeType == ExpressionType.AndAlso || node.NodeType == ExpressionType.OrElse:
                    return "(" + Predicate(binary.Left) + (node.NodeType == ExpressionType.AndAlso ? " AND " : " OR ") + Predicate(binary.Right) + ")";
                case BinaryExpression binary:
                    return Comparison(binary);
                case UnaryExpression unary when node.NodeType == ExpressionType.Not:
                    return "NOT (" + Predicate(unary.Operand) + ")";
                case UnaryExpression unary when node.NodeType == ExpressionType.Convert || node.NodeType == ExpressionType.ConvertChecked:
                    return Predicate(unary.Operand);
                case MethodCallExpression call:
                    return Call(call);
                case MemberExpression member when IsPath(member):
                    return Path(member) + " == true";
                default:
                    // A bool that does not read the parameter, such as a captured flag, is run now
                    // and becomes a constant predicate. With the flag false, "flag || x.IsDraft"
                    // gives "(FALSEPREDICATE OR IsDraft == true)".
                    if (!IsPath(node) && node.Type == typeof(bool))
                    {
                        return (bool)Evaluate(node) ? "TRUEPREDICATE" : "FALSEPREDICATE";
                    }

                    throw new NotSupportedException($"The expression [{node}] cannot be written as a Realm query.");
            }
        }

        /// <summary>
        /// The path is moved to the left, and the other side is run at translation time and written
        /// as a literal, so that side must not read the parameter.
        /// </summary>
        private string Comparison(BinaryExpression binary)
        {
            string op;
            switch (binary.NodeType)
            {
                case ExpressionType.Equal: op = "=="; break;
                case ExpressionType.NotEqual: op = "!="; break;
                case ExpressionType.LessThan: op = "<"; break;
                case ExpressionType.LessThanOrEqual: op = "<="; break;
                case ExpressionType.GreaterThan: op = ">"; break;
                case ExpressionType.GreaterThanOrEqual: op = ">="; break;
                default: throw new NotSupportedException($"The operator [{binary.NodeType}] cannot be written as a Realm query.");
            }

            var left = binary.Left;
            var right = binary.Right;
            if (!IsPath(left))
            {
                (left, right) = (right, left);
                // Swapping the sides mirrors the ordering operators so the meaning holds: 5 <
                // x.Count becomes "Count > 5".
                op = op == "<" ? ">" : op == "<=" ? ">=" : op == ">" ? "<" : op == ">=" ? "<=" : op;
            }

            // Only a null equality test on a list property is settled here: x.Tags == null becomes
            // FALSEPREDICATE.
            if (IsList(Strip(left).Type) && Evaluate(right) == null && (op == "==" || op == "!="))
            {
                // A list is never null.
                return op == "!=" ? "TRUEPREDICATE" : "FALSEPREDICATE";
            }

            // For a stored object, the path gains ".Id" and the value becomes its Id: x.Team ==
            // team, where team.Id is "t1", gives "Team.Id == "t1"".
            return Operand(left, right, out var value) + " " + op + " " + value;
        }

        /// <summary>
        /// The string tests must come first. x.Title.Contains("a") also has a path receiver and one
        /// argument, so otherwise it would be read as a list Contains and written with ANY.
        /// </summary>
        private string Call(MethodCallExpression call)
        {
            var name = call.Method.Name;
            if (call.Method.DeclaringType == typeof(string) && (name == "Contains" || name == "StartsWith" || name == "EndsWith"))
            {
                // Any StringComparison whose name ends in IgnoreCase adds [c]: StartsWith("ab",
                // StringComparison.OrdinalIgnoreCase) gives "Title BEGINSWITH[c] "ab"". The
                // one-argument forms stay case-sensitive.
                var ignoreCase = call.Arguments.Count > 1 && call.Arguments[1].Type == typeof(StringComparison)
                    && Evaluate(call.Arguments[1]).ToString().EndsWith("IgnoreCase", StringComparison.Ordinal);
                var op = name == "Contains" ? "CONTAINS" : name == "StartsWith" ? "BEGINSWITH" : "ENDSWITH";
                return Path(call.Object) + " " + op + (ignoreCase ? "[c] " : " ") + Literal(Evaluate(call.Arguments[0]));
            }

            // The argument count tells x.Tags.Contains(v) apart from Enumerable.Contains(x.Tags,
            // v). x.Tags.Contains("red") gives "ANY Tags == "red"".
            if (name == "Contains" && call.Arguments.Count == (call.Object == null ? 2 : 1) && IsPath(call.Object ?? call.Arguments[0]))
            {
                return "ANY " + Operand(call.Object ?? call.Arguments[0], call.Arguments.Last(), out var item) + " == " + item;
            }

            // The collection is run now, and each element is written as a literal, stored objects
            // by their Id: ids.Contains(x.Id) with "a" and "b" gives "Id IN {"a", "b"}". An empty
            // collection gives FALSEPREDICATE.
            if (name == "Contains" && call.Arguments.Count == (call.Object == null ? 2 : 1))
            {
                var values = (IEnumerable)Evaluate(call.Object ?? call.Arguments[0]);
                var item = call.Arguments.Last();
                var literals = values.Cast<object>().Select(v => Literal(v is IRealmEntity entity ? entity.Id : v)).ToList();
                return literals.Count == 0 ? "FALSEPREDICATE" : Operand(item, null, out _) + " IN {" + string.Join(", ", literals) + "}";
            }

            if (name == "Equals" && call.Object != null && call.Object.Type == typeof(string) && call.Arguments.Count == 2)
            {
                var ignoreCase = Evaluate(call.Arguments[1]).ToString().EndsWith("IgnoreCase", StringComparison.Ordinal);
                return Path(call.Object) + (ignoreCase ? " ==[c] " : " == ") + Literal(Evaluate(call.Arguments[0]));
            }

            // Any other one-argument Equals is rebuilt as ==. The argument is converted back to
            // the receiver's type because Equals(object) boxes it, so x.Count.Equals(3) gives
            // "Count == 3".
            if (name == "Equals" && call.Object != null && call.Arguments.Count == 1)
            {
                return Predicate(Expression.Equal(call.Object, Expression.Convert(call.Arguments[0], call.Object.Type)));
            }

            throw new NotSupportedException($"The method [{call.Method}] cannot be written as a Realm query.");
        }

        /// <summary>
        /// The path of <paramref name="path"/>, with the literal of <paramref name="other"/>; a
        /// stored object is compared through its Id.
        /// </summary>
        private string Operand(Expression path, Expression other, out string value)
        {
            var text = Path(path);
            var constant = other == null ? null : Evaluate(other);
            // Strip lets a cast or invoked selector still show the entity type. A null value
            // becomes nil, giving "Team.Id == nil".
            if (typeof(IRealmEntity).IsAssignableFrom(Strip(path).Type))
            {
                text += ".Id";
                constant = (constant as IRealmEntity)?.Id;
            }

            value = Literal(constant);
            return text;
        }

        /// <summary>
        /// Recurses down to the member read directly from the parameter, whose name starts the
        /// path, and adds each outer member after a dot: x.Team.TeamProfile.Title gives
        /// "Team.TeamProfile.Title".
        /// </summary>
        private static string Path(Expression node)
        {
            node = Strip(node);
            if (node is MemberExpression member && member.Expression != null && !(Strip(member.Expression) is ParameterExpression))
            {
                return Path(member.Expression) + "." + member.Member.Name;
            }

            if (node is MemberExpression first)
            {
                return first.Member.Name;
            }

            throw new NotSupportedException($"The expression [{node}] is not a property path.");
        }

        /// <summary>
        /// Follows the member chain inward, past casts and invoked selectors, and returns true only
        /// when the chain ends at a parameter. A captured local such as team.Id returns false, so
        /// it is evaluated instead.
        /// </summary>
        private static bool IsPath(Expression node)
        {
            node = Strip(node);
            while (node is MemberExpression member && member.Expression != null)
            {
                node = Strip(member.Expression);
            }

            return node is ParameterExpression;
        }

        /// <summary>
        /// String is excluded even though it is IEnumerable, so x.Title == null stays an ordinary
        /// comparison, "Title == nil".
        /// </summary>
        private static bool IsList(Type type)
        {
            return type != typeof(string) && typeof(IEnumerable).IsAssignableFrom(type);
        }

        /// <summary>
        /// An invoked selector is replaced by its body, which still uses the selector's own
        /// parameter. This works because IsPath and Path accept any parameter: Invoke(t =&gt;
        /// t.Team, x) reduces to t.Team.
        /// </summary>
        private static Expression Strip(Expression node)
        {
            while (node is UnaryExpression unary && (node.NodeType == ExpressionType.Convert || node.NodeType == ExpressionType.ConvertChecked)
                   || node is InvocationExpression { Expression: LambdaExpression } invocation && Strip(invocation.Arguments.Single()) is ParameterExpression)
            {
                // A selector invoked on the parameter reads the parameter's properties.
                node = node is UnaryExpression convert ? convert.Operand : ((LambdaExpression)((InvocationExpression)node).Expression).Body;
            }

            return node;
        }

        /// <summary>
        /// Anything that is not a constant is boxed into a parameterless lambda, compiled and run,
        /// so captured variables give their current value. The node must not read the query
        /// parameter, or compiling fails.
        /// </summary>
        private static object Evaluate(Expression node)
        {
            return node is ConstantExpression constant
                ? constant.Value
                : Expression.Lambda<Func<object>>(Expression.Convert(node, typeof(object))).Compile()();
        }

        /// <summary>
        /// DateTime, DateTimeOffset and enums are also IFormattable, so they must be matched before
        /// the number case. The invariant culture keeps 2.5 as "2.5".
        /// </summary>
        private static string Literal(object value)
        {
            switch (value)
            {
                case null:
                    return "nil";
                case string text:
                    // Backslashes are doubled before quotes are escaped, so the added escapes are
                    // not doubled again: a"b\c becomes "a\"b\\c".
                    return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
                case bool flag:
                    return flag ? "true" : "false";
                case DateTime time:
                    return Literal(new DateTimeOffset(time));
                case DateTimeOffset date:
                    // The value is written as seconds and nanoseconds since the Unix epoch; a tick
                    // is 100 ns. Example: 15,000,000 ticks give "T1:500000000".
                    var ticks = date.UtcTicks - DateTimeOffset.UnixEpoch.Ticks;
                    return "T" + (ticks / TimeSpan.TicksPerSecond).ToString(CultureInfo.InvariantCulture) + ":" + (ticks % TimeSpan.TicksPerSecond * 100).ToString(CultureInfo.InvariantCulture);
                case Enum _:
                    return Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                case IFormattable number:
                    return number.ToString(null, CultureInfo.InvariantCulture);
                default:
                    throw new NotSupportedException($"The value [{value}] cannot be written in a Realm query.");
            }
        }
    }
}
