// Stands in for the Realm .NET SDK, which is not served here; written from the callers in the
// parts: what the in-memory database reads, copies and links on a model class.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Realms.Sync
{
    /// <summary>
    /// The stored state of one model class: its fields, its links to other objects, its lists and
    /// its primary key.
    /// </summary>
    internal sealed class ObjectShape
    {
        private static readonly ConcurrentDictionary<Type, ObjectShape> _shapes = new ConcurrentDictionary<Type, ObjectShape>();

        private readonly FieldInfo[] _fields;
        private readonly Dictionary<FieldInfo, Type> _lists;
        private readonly (FieldInfo Field, Type Type, PropertyInfo Source)[] _backlinks;

        private ObjectShape(Type type)
        {
            Name = type.GetCustomAttribute<MapToAttribute>()?.Mapping ?? type.Name;
            Key = type.GetProperties().FirstOrDefault(p => p.IsDefined(typeof(PrimaryKeyAttribute)));

            var fields = new List<FieldInfo>();
            for (var t = type; t != null; t = t.BaseType)
            {
                fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !typeof(Delegate).IsAssignableFrom(f.FieldType)));
            }

            _backlinks = type.GetProperties()
                .Where(p => p.IsDefined(typeof(BacklinkAttribute)))
                .Select(p => (Field: fields.FirstOrDefault(f => f.Name == $"<{p.Name}>k__BackingField"),
                              Type: p.PropertyType.GetGenericArguments()[0],
                              Source: p.PropertyType.GetGenericArguments()[0].GetProperty(p.GetCustomAttribute<BacklinkAttribute>().Property)))
                .Where(b => b.Field != null)
                .ToArray();
            _fields = fields.Except(_backlinks.Select(b => b.Field)).ToArray();
            _lists = _fields.Select(f => (Field: f, Element: ElementType(f.FieldType)))
                .Where(l => l.Element != null)
                .ToDictionary(l => l.Field, l => l.Element);
        }

        /// <summary>
        /// The class name the schema knows it by.
        /// </summary>
        public string Name { get; }

        public PropertyInfo Key { get; }

        /// <summary>
        /// The stored fields, in the order <see cref="Read"/> gives their values.
        /// </summary>
        public IReadOnlyList<FieldInfo> Fields => _fields;

        public static ObjectShape Of(Type type) => _shapes.GetOrAdd(type, t => new ObjectShape(t));

        /// <summary>
        /// The T of an <c>IList&lt;T&gt;</c> type, or null.
        /// </summary>
        public static Type ElementType(Type type)
        {
            if (type.IsArray || type == typeof(string))
            {
                return null;
            }

            return type.GetInterfaces().Append(type)
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>))
                ?.GetGenericArguments()[0];
        }

        /// <summary>
        /// Gives the empty lists and the backlinks to a new object.
        /// </summary>
        public void Initialize(object obj)
        {
            foreach (var list in _lists.Where(l => l.Key.GetValue(obj) == null))
            {
                var listType = typeof(List<>).MakeGenericType(list.Value);
                if (list.Key.FieldType.IsAssignableFrom(listType))
                {
                    list.Key.SetValue(obj, Activator.CreateInstance(listType));
                }
            }

            foreach (var (field, type, source) in _backlinks)
            {
                var backlinks = Backlinks(obj, type, source);
                field.SetValue(obj, typeof(ObjectShape).GetMethod(nameof(AsQueryable), BindingFlags.NonPublic | BindingFlags.Static)
                    .MakeGenericMethod(type)
                    .Invoke(null, new object[] { backlinks }));
            }
        }

        /// <summary>
        /// Points each link and list item of <paramref name="obj"/> to <paramref name="map"/>'s answer
        /// for it; a null answer drops the link.
        /// </summary>
        public void Relink(object obj, Func<object, object> map)
        {
            foreach (var field in _fields.Where(f => f.GetValue(obj) is IRealmObject))
            {
                field.SetValue(obj, map(field.GetValue(obj)));
            }

            foreach (var list in _lists.Keys.Select(f => f.GetValue(obj)).OfType<IList>())
            {
                for (var i = list.Count - 1; i >= 0; i--)
                {
                    if (list[i] is IRealmObject item)
                    {
                        var mapped = map(item);
                        if (mapped == null)
                        {
                            list.RemoveAt(i);
                        }
                        else
                        {
                            list[i] = mapped;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The values of the stored fields, list contents copied.
        /// </summary>
        public object[] Read(object obj)
        {
            return _fields.Select(f => _lists.ContainsKey(f) && f.GetValue(obj) is IList list ? list.Cast<object>().ToArray() : f.GetValue(obj)).ToArray();
        }

        /// <summary>
        /// Sets the stored fields from <see cref="Read"/>'s values; lists keep their instance.
        /// </summary>
        public void Write(object obj, object[] values)
        {
            for (var i = 0; i < _fields.Length; i++)
            {
                if (_lists.ContainsKey(_fields[i]) && values[i] is object[] items && _fields[i].GetValue(obj) is IList list)
                {
                    list.Clear();
                    foreach (var item in items)
                    {
                        list.Add(item);
                    }
                }
                else
                {
                    _fields[i].SetValue(obj, values[i]);
                }
            }
        }

        private static IEnumerable<object> Backlinks(object obj, Type type, PropertyInfo source)
        {
            var store = RealmStore.OwnerOf(obj);
            if (store == null)
            {
                yield break;
            }

            foreach (var candidate in store.Objects(type))
            {
                var value = source.GetValue(candidate);
                if (value == obj || (value is IList list && list.Contains(obj)))
                {
                    yield return candidate;
                }
            }
        }

        private static IQueryable<T> AsQueryable<T>(IEnumerable<object> items) => items.Cast<T>().AsQueryable();
    }
}
