// Stands in for the Realm .NET SDK, which is not served here; written from the callers in the
// parts: the database file, holding the objects of one database path between starts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Realms.Sync
{
    /// <summary>
    /// Writes the objects of a store to its file and reads them back: the schema version, the
    /// classes with their field names, then each object's field values (links as the index of the
    /// object linked to, embedded objects and lists in place).
    /// </summary>
    internal static class RealmFile
    {
        private enum Tag : byte
        {
            Null,
            Value,
            DateTimeOffset,
            Guid,
            Bytes,
            Link,
            Embedded,
            List
        }

        /// <summary>
        /// Writes the objects to <paramref name="path"/> (through a file beside it, so a file
        /// half written never takes the place of the last one).
        /// </summary>
        public static void Write(string path, ulong schemaVersion, IList<List<object>> objects)
        {
            var indexes = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
            foreach (var obj in objects.SelectMany(o => o))
            {
                indexes[obj] = indexes.Count;
            }

            var classes = new Dictionary<Type, int>();
            var body = new MemoryStream();
            using (var writer = new BinaryWriter(body, System.Text.Encoding.UTF8, true))
            {
                foreach (var obj in objects.SelectMany(o => o))
                {
                    ClassOf(obj, classes);
                    WriteFields(writer, obj, indexes, classes);
                }
            }

            var temporary = path + ".writing";
            using (var writer = new BinaryWriter(File.Create(temporary)))
            {
                writer.Write(schemaVersion);
                writer.Write(classes.Count);
                foreach (var type in classes.OrderBy(c => c.Value).Select(c => c.Key))
                {
                    writer.Write($"{type.FullName}, {type.Assembly.GetName().Name}");
                    writer.Write(ObjectShape.Of(type).Fields.Count);
                    foreach (var field in ObjectShape.Of(type).Fields)
                    {
                        writer.Write(field.Name);
                    }
                }

                writer.Write(objects.Count);
                foreach (var list in objects)
                {
                    writer.Write(classes[list[0].GetType()]);
                    writer.Write(list.Count);
                }

                body.Position = 0;
                body.CopyTo(writer.BaseStream);
            }

            File.Move(temporary, path, true);
        }

        /// <summary>
        /// The objects the file at <paramref name="path"/> holds, with its schema version; none from
        /// an empty file.
        /// </summary>
        public static List<object> Read(string path, ref ulong schemaVersion)
        {
            var objects = new List<object>();
            if (!File.Exists(path) || new FileInfo(path).Length == 0)
            {
                return objects;
            }

            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                schemaVersion = reader.ReadUInt64();
                var classes = new List<(Type Type, int[] Fields)>();
                for (var count = reader.ReadInt32(); classes.Count < count;)
                {
                    var type = Type.GetType(reader.ReadString(), true);
                    var names = ObjectShape.Of(type).Fields.Select(f => f.Name).ToList();
                    classes.Add((type, Enumerable.Range(0, reader.ReadInt32()).Select(_ => names.IndexOf(reader.ReadString())).ToArray()));
                }

                var stored = Enumerable.Range(0, reader.ReadInt32()).Select(_ => (Class: classes[reader.ReadInt32()], Count: reader.ReadInt32())).ToList();
                var fields = new List<int[]>();
                foreach (var (@class, count) in stored)
                {
                    objects.AddRange(Enumerable.Range(0, count).Select(_ => Activator.CreateInstance(@class.Type, true)));
                    fields.AddRange(Enumerable.Repeat(@class.Fields, count));
                }

                for (var i = 0; i < objects.Count; i++)
                {
                    ReadFields(reader, objects[i], fields[i], objects, classes);
                }
            }

            return objects;
        }

        private static void WriteFields(BinaryWriter writer, object obj, Dictionary<object, int> indexes, Dictionary<Type, int> classes)
        {
            foreach (var value in ObjectShape.Of(obj.GetType()).Read(obj))
            {
                WriteValue(writer, value, indexes, classes);
            }
        }

        private static void WriteValue(BinaryWriter writer, object value, Dictionary<object, int> indexes, Dictionary<Type, int> classes)
        {
            switch (value)
            {
                case null:
                    writer.Write((byte)Tag.Null);
                    break;
                case IRealmObject link:
                    writer.Write((byte)Tag.Link);
                    writer.Write(indexes.TryGetValue(link, out var index) ? index : -1);
                    break;
                case IEmbeddedObject embedded:
                    writer.Write((byte)Tag.Embedded);
                    writer.Write(ClassOf(embedded, classes));
                    WriteFields(writer, embedded, indexes, classes);
                    break;
                case object[] items:
                    writer.Write((byte)Tag.List);
                    writer.Write(items.Length);
                    foreach (var item in items)
                    {
                        WriteValue(writer, item, indexes, classes);
                    }
                    break;
                case byte[] bytes:
                    writer.Write((byte)Tag.Bytes);
                    writer.Write(bytes.Length);
                    writer.Write(bytes);
                    break;
                case DateTimeOffset date:
                    writer.Write((byte)Tag.DateTimeOffset);
                    writer.Write(date.Ticks);
                    writer.Write((short)date.Offset.TotalMinutes);
                    break;
                case Guid guid:
                    writer.Write((byte)Tag.Guid);
                    writer.Write(guid.ToByteArray());
                    break;
                default:
                    var code = Type.GetTypeCode(value.GetType());
                    writer.Write((byte)Tag.Value);
                    writer.Write((byte)code);
                    switch (code)
                    {
                        case TypeCode.String:
                            writer.Write((string)value);
                            break;
                        case TypeCode.Boolean:
                            writer.Write((bool)value);
                            break;
                        case TypeCode.Double:
                            writer.Write((double)value);
                            break;
                        case TypeCode.Single:
                            writer.Write((float)value);
                            break;
                        case TypeCode.Decimal:
                            writer.Write((decimal)value);
                            break;
                        case TypeCode.DateTime:
                            writer.Write(((DateTime)value).ToBinary());
                            break;
                        default:
                            writer.Write(Convert.ToInt64(value));
                            break;
                    }
                    break;
            }
        }

        private static int ClassOf(object obj, Dictionary<Type, int> classes)
        {
            if (!classes.TryGetValue(obj.GetType(), out var index))
            {
                classes[obj.GetType()] = index = classes.Count;
            }

            return index;
        }

        /// <summary>
        /// Sets the fields of <paramref name="obj"/> the file holds (<paramref name="fields"/>: the
        /// index of each in the class's shape, or -1 for a field it no longer has).
        /// </summary>
        private static void ReadFields(BinaryReader reader, object obj, int[] fields, List<object> objects, List<(Type Type, int[] Fields)> classes)
        {
            var shape = ObjectShape.Of(obj.GetType());
            var values = shape.Read(obj);
            foreach (var i in fields)
            {
                var value = ReadValue(reader, objects, classes);
                if (i >= 0)
                {
                    var type = shape.Fields[i].FieldType;
                    values[i] = value is object[] items ? items.Select(item => As(item, ObjectShape.ElementType(type))).ToArray() : As(value, type);
                }
            }

            shape.Write(obj, values);
        }

        private static object ReadValue(BinaryReader reader, List<object> objects, List<(Type Type, int[] Fields)> classes)
        {
            switch ((Tag)reader.ReadByte())
            {
                case Tag.Link:
                    var index = reader.ReadInt32();
                    return index < 0 ? null : objects[index];
                case Tag.Embedded:
                    var @class = classes[reader.ReadInt32()];
                    var embedded = Activator.CreateInstance(@class.Type, true);
                    ReadFields(reader, embedded, @class.Fields, objects, classes);
                    return embedded;
                case Tag.List:
                    return Enumerable.Range(0, reader.ReadInt32()).Select(_ => ReadValue(reader, objects, classes)).ToArray();
                case Tag.Bytes:
                    return reader.ReadBytes(reader.ReadInt32());
                case Tag.DateTimeOffset:
                    return new DateTimeOffset(reader.ReadInt64(), TimeSpan.FromMinutes(reader.ReadInt16()));
                case Tag.Guid:
                    return new Guid(reader.ReadBytes(16));
                case Tag.Value:
                    switch ((TypeCode)reader.ReadByte())
                    {
                        case TypeCode.String:
                            return reader.ReadString();
                        case TypeCode.Boolean:
                            return reader.ReadBoolean();
                        case TypeCode.Double:
                            return reader.ReadDouble();
                        case TypeCode.Single:
                            return reader.ReadSingle();
                        case TypeCode.Decimal:
                            return reader.ReadDecimal();
                        case TypeCode.DateTime:
                            return DateTime.FromBinary(reader.ReadInt64());
                        default:
                            return reader.ReadInt64();
                    }
                default:
                    return null;
            }
        }

        /// <summary>
        /// A value read as the field's type (numbers and enums are written as their value).
        /// </summary>
        private static object As(object value, Type type)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            return value == null || target.IsInstanceOfType(value) ? value : target.IsEnum ? Enum.ToObject(target, value) : Convert.ChangeType(value, target);
        }
    }
}
