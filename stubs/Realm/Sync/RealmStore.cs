// Stands in for the Realm .NET SDK, which is not served here; written from the callers in the
// parts: the data behind one database path, held in memory and written to its file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Realms.Sync
{
    /// <summary>
    /// The objects of one database path. Every <see cref="Realm"/> opened on the path shares them,
    /// and they live as long as the process, or until the database is deleted; each committed write
    /// transaction writes them to the path's file, which the path's store of the next process reads.
    /// </summary>
    internal sealed class RealmStore
    {
        private static readonly Dictionary<string, RealmStore> _stores = new Dictionary<string, RealmStore>();
        private static readonly ConditionalWeakTable<object, RealmStore> _owners = new ConditionalWeakTable<object, RealmStore>();

        private readonly object _lock = new object();
        private string _path;
        private bool _read;
        private Dictionary<Type, List<object>> _objects = new Dictionary<Type, List<object>>();
        private Dictionary<(Type, object), object> _keys = new Dictionary<(Type, object), object>();

        /// <summary>
        /// Held by the one write transaction open on the path.
        /// </summary>
        public SemaphoreSlim WriteLock { get; } = new SemaphoreSlim(1, 1);

        public ulong SchemaVersion { get; set; }

        /// <summary>
        /// Raised after each committed write transaction.
        /// </summary>
        public event Action Committed;

        /// <summary>
        /// The store of <paramref name="path"/>; a new one starts at <paramref name="schemaVersion"/>
        /// and leaves an empty file at the path, as the callers look for the database file.
        /// </summary>
        public static RealmStore Open(string path, ulong schemaVersion)
        {
            lock (_stores)
            {
                if (!_stores.TryGetValue(path, out var store))
                {
                    _stores[path] = store = new RealmStore { SchemaVersion = schemaVersion, _path = path };
                    var directory = Path.GetDirectoryName(Path.GetFullPath(path));
                    Directory.CreateDirectory(directory);
                    if (!File.Exists(path))
                    {
                        File.Create(path).Dispose();
                    }
                }

                return store;
            }
        }

        public static void Delete(string path)
        {
            lock (_stores)
            {
                _stores.Remove(path);
                File.Delete(path);
            }
        }

        /// <summary>
        /// The store that manages <paramref name="obj"/>, or null.
        /// </summary>
        public static RealmStore OwnerOf(object obj) => obj != null && _owners.TryGetValue(obj, out var store) ? store : null;

        public void RaiseCommitted() => Committed?.Invoke();

        /// <summary>
        /// Reads the objects of the path's file into the store, the first time only, and returns
        /// them.
        /// </summary>
        public List<object> ReadFile()
        {
            lock (_lock)
            {
                var schemaVersion = SchemaVersion;
                var objects = _read ? new List<object>() : RealmFile.Read(_path, ref schemaVersion);
                _read = true;
                SchemaVersion = schemaVersion;
                objects.ForEach(Insert);
                return objects;
            }
        }

        /// <summary>
        /// Writes the objects held to the path's file.
        /// </summary>
        public void WriteFile()
        {
            lock (_lock)
            {
                RealmFile.Write(_path, SchemaVersion, _objects.Values.Where(o => o.Any()).ToList());
            }
        }

        public IList<Type> Types()
        {
            lock (_lock)
            {
                return _objects.Where(o => o.Value.Any()).Select(o => o.Key).ToList();
            }
        }

        /// <summary>
        /// A copy of the objects of <paramref name="type"/> as they stand now.
        /// </summary>
        public List<object> Objects(Type type)
        {
            lock (_lock)
            {
                return _objects.TryGetValue(type, out var objects) ? objects.ToList() : new List<object>();
            }
        }

        public object Find(Type type, object key)
        {
            lock (_lock)
            {
                return _keys.TryGetValue((type, key), out var obj) ? obj : null;
            }
        }

        public void Insert(object obj)
        {
            lock (_lock)
            {
                var type = obj.GetType();
                if (!_objects.TryGetValue(type, out var objects))
                {
                    _objects[type] = objects = new List<object>();
                }

                objects.Add(obj);
                _owners.AddOrUpdate(obj, this);
                var key = ObjectShape.Of(type).Key;
                if (key != null)
                {
                    _keys[(type, key.GetValue(obj))] = obj;
                }
            }
        }

        /// <summary>
        /// Takes the objects out and drops every link and list item pointing at them.
        /// </summary>
        public void Remove(ICollection<object> removed)
        {
            lock (_lock)
            {
                var gone = new HashSet<object>(removed.Where(o => OwnerOf(o) == this), ReferenceEqualityComparer.Instance);
                foreach (var objects in _objects.Values)
                {
                    objects.RemoveAll(gone.Contains);
                }

                foreach (var key in _keys.Where(k => gone.Contains(k.Value)).Select(k => k.Key).ToList())
                {
                    _keys.Remove(key);
                }

                foreach (var obj in gone)
                {
                    _owners.Remove(obj);
                }

                foreach (var obj in _objects.Values.SelectMany(o => o))
                {
                    ObjectShape.Of(obj.GetType()).Relink(obj, o => gone.Contains(o) ? null : o);
                }
            }
        }

        /// <summary>
        /// Keeps what the store holds now; the returned action puts it back.
        /// </summary>
        public Action Save()
        {
            lock (_lock)
            {
                var objects = _objects.ToDictionary(o => o.Key, o => o.Value.ToList());
                var keys = new Dictionary<(Type, object), object>(_keys);
                var values = objects.Values.SelectMany(o => o).ToDictionary(o => o, o => ObjectShape.Of(o.GetType()).Read(o), ReferenceEqualityComparer.Instance);

                return () =>
                {
                    lock (_lock)
                    {
                        foreach (var obj in _objects.Values.SelectMany(o => o).Where(o => !values.ContainsKey(o)))
                        {
                            _owners.Remove(obj);
                        }

                        _objects = objects;
                        _keys = keys;
                        foreach (var value in values)
                        {
                            _owners.AddOrUpdate(value.Key, this);
                            ObjectShape.Of(value.Key.GetType()).Write(value.Key, value.Value);
                        }
                    }
                };
            }
        }
    }
}
