using MessagePack.Internal;
using System;
using System.Buffers;

#pragma warning disable IDE0081 // Remove unnecessary import
#pragma warning disable CS0612
#pragma warning disable CS0414
#pragma warning disable IDE0023 
#pragma warning disable IDE0025 
#pragma warning disable IDE0044 
#pragma warning disable SA1312 

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    public sealed class SyncCategoryDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncCategoryDTO>
    {
        private static global::System.ReadOnlySpan<byte> GetSpan_Id() => new byte[3] { 162, 73, 100 };

        private static global::System.ReadOnlySpan<byte> GetSpan_Icon() => new byte[5] { 164, 73, 99, 111, 110 };

        private static global::System.ReadOnlySpan<byte> GetSpan_Title() => new byte[6] { 165, 84, 105, 116, 108, 101 };

        private static global::System.ReadOnlySpan<byte> GetSpan_Sort() => new byte[5] { 164, 83, 111, 114, 116 };

        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() => new byte[12] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101 };

        private static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() => new byte[13] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101 };

        private static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() => new byte[11] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101 };

        private static global::System.ReadOnlySpan<byte> GetSpan_Subcategories() => new byte[14] { 173, 83, 117, 98, 99, 97, 116, 101, 103, 111, 114, 105, 101, 115 };

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncCategoryDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            writer.WriteMapHeader(8);
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_Icon());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Icon, options);
            writer.WriteRaw(GetSpan_Title());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Title, options);
            writer.WriteRaw(GetSpan_Sort());
            writer.Write(value.Sort);
            writer.WriteRaw(GetSpan_CreatedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_Subcategories());
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<global::CoreWebApi.Sync.SyncSubcategoryDTO>>().Serialize(ref writer, value.Subcategories, options);
        }

        public global::CoreWebApi.Sync.SyncCategoryDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            int num = reader.ReadMapHeader();
            global::CoreWebApi.Sync.SyncCategoryDTO sync = new global::CoreWebApi.Sync.SyncCategoryDTO();
            for (int i = 0; i < num; i++)
            {
                global::System.ReadOnlySpan<byte> stringKey = CodeGenHelpers.ReadStringSpan(ref reader);
                switch (stringKey.Length)
                {
                    default:
                        reader.Skip();
                        continue;
                    case 2:
                        if (AutomataKeyGen.GetKey(ref stringKey) != 25673)
                        {
                            reader.Skip();
                        }
                        else
                        {
                            sync.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        }

                        continue;
                    case 4:
                        {
                            ulong key2 = AutomataKeyGen.GetKey(ref stringKey);
                            if (key2 != 1852793673)
                            {
                                if (key2 != 1953656659)
                                {
                                    reader.Skip();
                                }
                                else
                                {
                                    sync.Sort = reader.ReadInt32();
                                }
                            }
                            else
                            {
                                sync.Icon = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            }

                            continue;
                        }
                    case 5:
                        if (AutomataKeyGen.GetKey(ref stringKey) != 435611265364L)
                        {
                            reader.Skip();
                        }
                        else
                        {
                            sync.Title = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        }

                        continue;
                    case 11:
                        if (!stringKey.SequenceEqual(GetSpan_CreatedDate().Slice(1)))
                        {
                            reader.Skip();
                        }
                        else
                        {
                            sync.CreatedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        }

                        continue;
                    case 12:
                        if (!stringKey.SequenceEqual(GetSpan_ReceivedDate().Slice(1)))
                        {
                            reader.Skip();
                        }
                        else
                        {
                            sync.ReceivedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        }

                        continue;
                    case 10:
                        if (!stringKey.SequenceEqual(GetSpan_SyncedDate().Slice(1)))
                        {
                            reader.Skip();
                        }
                        else
                        {
                            sync.SyncedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        }

                        continue;
                    case 13:
                        if (!stringKey.SequenceEqual(GetSpan_Subcategories().Slice(1)))
                        {
                            reader.Skip();
                        }
                        else
                        {
                            sync.Subcategories = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<global::CoreWebApi.Sync.SyncSubcategoryDTO>>().Deserialize(ref reader, options);
                        }

                        continue;
                }
            }

            reader.Depth--;
            return sync;
        }
    }
}
