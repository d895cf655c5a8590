// Stands in for the Realm .NET SDK, which is not served here; written from the callers in the
// parts: the query strings that Filter reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Realms.Exceptions;

namespace Realms.Extensions
{
    /// <summary>
    /// Turns a query string into a test on the objects of one class. It reads:
    /// <list type="bullet">
    /// <item>predicates joined by AND or &amp;&amp;, OR or ||, NOT or !, and parentheses; TRUEPREDICATE, FALSEPREDICATE;</item>
    /// <item>comparisons ==, =, !=, &lt;&gt;, &lt;, &lt;=, &gt;, &gt;=, CONTAINS, BEGINSWITH, ENDSWITH, LIKE (* and ?) and
    /// IN {list}, strings compared case-insensitively after [c] (e.g. <c>Name CONTAINS[c] "a"</c>);</item>
    /// <item>key paths through links and lists (<c>Issue.Tags.Name</c>); a path through a list matches when
    /// ANY (or SOME, the default) element does, or ALL, or NONE, as written before it; @count ends a path
    /// with a list's size;</item>
    /// <item>literals: "string" or 'string', numbers, true, false, nil or null, dates as T&lt;seconds&gt;:&lt;nanoseconds&gt;
    /// or YYYY-MM-DD@HH:MM:SS[:nanoseconds] (UTC).</item>
    /// </list>
    /// </summary>
    internal sealed class FilterQuery
    {
        private static readonly Regex _token = new Regex(
            @"\G\s*(?:(?<s>""(?:[^""\\]|\\.)*""|'(?:[^'\\]|\\.)*')"
            + @"|(?<d>T-?\d+:-?\d+|\d{4}-\d{1,2}-\d{1,2}[@T]\d{1,2}:\d{1,2}:\d{1,2}(?::\d+)?)"
            + @"|(?<n>[-+]?\d+(?:\.\d+)?(?:[eE][-+]?\d+)?)"
            + @"|(?<o>==|!=|<>|<=|>=|&&|\|\||\[[cd]+\]|[=<>!(){},])"
            + @"|(?<w>[A-Za-z_@$][\w@$.]*))");

        private readonly string _predicate;
        private readonly Type _type;
        private readonly List<(string Kind, string Text)> _tokens = new List<(string Kind, string Text)>();
        private int _position;

        private FilterQuery(Type type, string predicate)
        {
            _type = type;
            _predicate = predicate;
            var position = 0;
            for (var match = _token.Match(predicate); match.Success && match.Length > 0; match = _token.Match(predicate, position))
            {
                var group = match.Groups.Cast<Group>().Skip(1).First(g => g.Success);
                _tokens.Add((group.Name, group.Value));
                position = match.Index + match.Length;
            }

            if (predicate.Substring(position).Trim().Length > 0)
            {
                throw Error($"cannot read '{predicate.Substring(position).Trim()}'");
            }
        }

        public static Func<object, bool> Parse(Type type, string predicate)
        {
            var query = new FilterQuery(type, predicate);
            var test = query.Or();
            // Realm also reads SORT, DISTINCT and LIMIT after the predicate; here they are left
            // over and raise this error.
            if (query._position < query._tokens.Count)
            {
                throw query.Error($"'{query._tokens[query._position].Text}' is not expected");
            }

            return test;
        }

        private Func<object, bool> Or()
        {
            var test = And();
            while (Accept("OR", "||"))
            {
                var left = test;
                var right = And();
                test = o => left(o) || right(o);
            }

            return test;
        }

        private Func<object, bool> And()
        {
            var test = Not();
            while (Accept("AND", "&&"))
            {
                var left = test;
                var right = Not();
                test = o => left(o) && right(o);
            }

            return test;
        }

        private Func<object, bool> Not()
        {
            if (Accept("NOT", "!"))
            {
                var test = Not();
                return o => !test(o);
            }

            if (Accept("("))
            {
                var test = Or();
                Expect(")");
                return test;
            }

            if (Accept("TRUEPREDICATE"))
            {
                return o => true;
            }

            if (Accept("FALSEPREDICATE"))
            {
                return o => false;
            }

            return Comparison();
        }

        private Func<object, bool> Comparison()
        {
            var quantifier = Accept("ALL") ? "ALL" : Accept("NONE") ? "NONE" : Accept("ANY", "SOME") ? "ANY" : "ANY";
            var left = Operand();
            var op = Next().Text.ToUpperInvariant();
            var comparison = StringComparison.Ordinal;
            if (_position < _tokens.Count && _tokens[_position].Text.StartsWith("["))
            {
                // [d] is read but ignored here, where Realm's makes the comparison insensitive to
                // diacritics.
                comparison = Next().Text.Contains("c") ? StringComparison.OrdinalIgnoreCase : comparison;
            }

            var test = Test(op, comparison);
            var right = Operand();
            return o =>
            {
                var rights = right(o).ToList();
                bool Holds(object value) => rights.Any(r => test(value, r));
                var lefts = left(o);
                return quantifier == "ALL" ? lefts.All(Holds) : quantifier == "NONE" ? !lefts.Any(Holds) : lefts.Any(Holds);
            };
        }

        private Func<object, object, bool> Test(string op, StringComparison comparison)
        {
            switch (op)
            {
                case "==":
                case "=":
                case "IN":
                    return (l, r) => Order(l, r, comparison) is int c ? c == 0 : Equals(l, r);
                case "!=":
                case "<>":
                    return (l, r) => !(Order(l, r, comparison) is int c ? c == 0 : Equals(l, r));
                case "<":
                    return (l, r) => Order(l, r, comparison) < 0;
                case "<=":
                    return (l, r) => Order(l, r, comparison) <= 0;
                case ">":
                    return (l, r) => Order(l, r, comparison) > 0;
                case ">=":
                    return (l, r) => Order(l, r, comparison) >= 0;
                case "CONTAINS":
                    return (l, r) => l is string s && r is string t && s.IndexOf(t, comparison) >= 0;
                case "BEGINSWITH":
                    return (l, r) => l is string s && r is string t && s.StartsWith(t, comparison);
                case "ENDSWITH":
                    return (l, r) => l is string s && r is string t && s.EndsWith(t, comparison);
                case "LIKE":
                    return (l, r) => l is string s && r is string t && Regex.IsMatch(s,
                        "^" + Regex.Escape(t).Replace(@"\*", ".*").Replace(@"\?", ".") + "$",
                        RegexOptions.Singleline | (comparison == StringComparison.OrdinalIgnoreCase ? RegexOptions.IgnoreCase : RegexOptions.None));
                // BETWEEN, which Realm reads, ends up here as an unknown comparison.
                default:
                    throw Error($"'{op}' is not a comparison");
            }
        }

        /// <summary>
        /// The values an operand stands for on an object: a key path may give several.
        /// </summary>
        private Func<object, IEnumerable<object>> Operand()
        {
            if (Accept("{"))
            {
                var items = new List<object>();
                if (!Accept("}"))
                {
                    do
                    {
                        items.Add(Constant(Next()));
                    }
                    while (Accept(","));

                    Expect("}");
                }

                return o => items;
            }

            var token = Next();
            // Argument placeholders such as $0 are taken as key paths here and fail as unknown
            // properties; Realm fills them from the arguments given with the query.
            if (token.Kind == "w" && !new[] { "TRUE", "FALSE", "NIL", "NULL" }.Contains(token.Text.ToUpperInvariant()))
            {
                return KeyPath(token.Text);
            }

            var value = new[] { Constant(token) };
            return o => value;
        }

        private object Constant((string Kind, string Text) token)
        {
            switch (token.Kind)
            {
                case "s":
                    return Regex.Replace(token.Text.Substring(1, token.Text.Length - 2), @"\\(.)",
                        m => m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "t" ? "\t" : m.Groups[1].Value);
                case "n":
                    return decimal.TryParse(token.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number)
                        ? number
                        : (object)double.Parse(token.Text, NumberStyles.Float, CultureInfo.InvariantCulture);
                case "d":
                    return Date(token.Text);
                default:
                    switch (token.Text.ToUpperInvariant())
                    {
                        case "TRUE":
                            return true;
                        case "FALSE":
                            return false;
                        case "NIL":
                        case "NULL":
                            return null;
                    }

                    throw Error($"'{token.Text}' is not a value");
            }
        }

        private static DateTimeOffset Date(string text)
        {
            if (text.StartsWith("T"))
            {
                var parts = text.Substring(1).Split(':').Select(p => long.Parse(p, CultureInfo.InvariantCulture)).ToList();
                return DateTimeOffset.FromUnixTimeSeconds(parts[0]).AddTicks(parts[1] / 100);
            }

            var numbers = Regex.Matches(text, @"\d+").Cast<Match>().Select(m => long.Parse(m.Value, CultureInfo.InvariantCulture)).ToList();

            return new DateTimeOffset((int)numbers[0], (int)numbers[1], (int)numbers[2], (int)numbers[3], (int)numbers[4], (int)numbers[5], TimeSpan.Zero)
                .AddTicks(numbers.Count > 6 ? numbers[6] / 100 : 0);
        }

        private Func<object, IEnumerable<object>> KeyPath(string path)
        {
            var steps = new List<PropertyInfo>();
            var count = false;
            var type = _type;
            foreach (var name in path.Split('.'))
            {
                var element = ElementType(type);
                // Of the collection operators only @count is read; Realm also takes @size, @sum,
                // @avg, @min and @max, which here end as missing properties.
                if (count || (name == "@count" && element == null))
                {
                    throw Error($"'{path}' is not a key path");
                }

                if (name == "@count")
                {
                    count = true;
                    continue;
                }

                var owner = element ?? type;
                var property = owner.GetProperty(name)
                    ?? owner.GetProperties().FirstOrDefault(p => p.GetCustomAttribute<MapToAttribute>()?.Mapping == name)
                    ?? throw Error($"{owner.Name} has no property {name}");
                steps.Add(property);
                type = property.PropertyType;
            }

            return o =>
            {
                IEnumerable<object> values = new[] { o };
                for (var i = 0; i < steps.Count; i++)
                {
                    var step = steps[i];
                    var many = ElementType(step.PropertyType) != null && !(count && i == steps.Count - 1);
                    values = values.SelectMany(v => v == null ? new object[] { null }
                        : many ? ((IEnumerable)step.GetValue(v) ?? Enumerable.Empty<object>()).Cast<object>()
                        : new[] { step.GetValue(v) });
                }

                return count ? values.Select(v => (object)(decimal)((IEnumerable)v ?? Enumerable.Empty<object>()).Cast<object>().Count()) : values.Select(Normalize);
            };
        }

        /// <summary>
        /// The T of a list type (any <c>IEnumerable&lt;T&gt;</c> but a string or bytes), or null.
        /// </summary>
        private static Type ElementType(Type type)
        {
            return type == typeof(string) || type == typeof(byte[])
                ? null
                : type.GetInterfaces().Append(type)
                    .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                    ?.GetGenericArguments()[0];
        }

        /// <summary>
        /// Numbers become decimals (doubles out of decimal's range), dates DateTimeOffsets.
        /// </summary>
        private static object Normalize(object value)
        {
            if (value is DateTime time)
            {
                return new DateTimeOffset(time);
            }

            var code = value == null ? TypeCode.Empty : Type.GetTypeCode(value.GetType());
            if (code < TypeCode.SByte || code > TypeCode.Decimal)
            {
                return value;
            }

            if ((code == TypeCode.Single || code == TypeCode.Double) && !(Math.Abs(Convert.ToDouble(value, CultureInfo.InvariantCulture)) < 7.9e28))
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }

            return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }

        private static int? Order(object left, object right, StringComparison comparison)
        {
            if (left == null || right == null)
            {
                return null;
            }

            if (left is string a && right is string b)
            {
                return string.Compare(a, b, comparison);
            }

            if (left.GetType() == right.GetType())
            {
                return left is IComparable comparable ? comparable.CompareTo(right) : (int?)null;
            }

            // Values of unlike types, such as a string and a number, never match here; Realm
            // rejects such a query when it is parsed.
            return (left is double || left is decimal) && (right is double || right is decimal)
                ? Convert.ToDouble(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(right, CultureInfo.InvariantCulture))
                : (int?)null;
        }

        private bool Accept(params string[] texts)
        {
            if (_position < _tokens.Count && (_tokens[_position].Kind == "o" || _tokens[_position].Kind == "w")
                && texts.Contains(_tokens[_position].Text, StringComparer.OrdinalIgnoreCase))
            {
                _position++;
                return true;
            }

            return false;
        }

        private void Expect(string text)
        {
            if (!Accept(text))
            {
                throw Error($"'{text}' is missing");
            }
        }

        private (string Kind, string Text) Next()
        {
            if (_position >= _tokens.Count)
            {
                throw Error("it ends too soon");
            }

            return _tokens[_position++];
        }

        private RealmException Error(string why)
        {
            return new RealmException($"Invalid predicate '{_predicate}' on {_type.Name}: {why}.");
        }
    }
}
