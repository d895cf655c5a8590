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
    public sealed class SyncBundleDocumentDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncBundleDocumentDTO>
    {
        private static global::System.ReadOnlySpan<byte> GetSpan_Id() => new byte[3] { 162, 73, 100 };

        private static global::System.ReadOnlySpan<byte> GetSpan_BundleId() => new byte[9] { 168, 66, 117, 110, 100, 108, 101, 73, 100 };

        private static global::System.ReadOnlySpan<byte> GetSpan_DocumentId() => new byte[11] { 170, 68, 111, 99, 117, 109, 101, 110, 116, 73, 100 };

        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() => new byte[12] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101 };

        private static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() => new byte[13] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101 };

        private static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() => new byte[11] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101 };

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncBundleDocumentDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            writer.WriteMapHeader(6);
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_BundleId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.BundleId, options);
            writer.WriteRaw(GetSpan_DocumentId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.DocumentId, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
        }

        public global::CoreWebApi.Sync.SyncBundleDocumentDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            int num = reader.ReadMapHeader();
            global::CoreWebApi.Sync.SyncBundleDocumentDTO sync = new global::CoreWebApi.Sync.SyncBundleDocumentDTO();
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
                    case 8:
                        if (AutomataKeyGen.GetKey(ref stringKey) != 7226418593308505410L)
                        {
                            reader.Skip();
                        }
                        else
                        {
                            sync.BundleId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        }

                        continue;
                    case 10:
                        {
                            ulong key2 = AutomataKeyGen.GetKey(ref stringKey);
                            if (key2 != 7008837306717993299L)
                            {
                                if (key2 != 8389754676633104196L || AutomataKeyGen.GetKey(ref stringKey) != 25673)
                                {
                                    reader.Skip();
                                }
                                else
                                {
                                    sync.DocumentId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                }
                            }
                            else if (AutomataKeyGen.GetKey(ref stringKey) != 25972)
                            {
                                reader.Skip();
                            }
                            else
                            {
                                sync.SyncedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                            }

                            continue;
                        }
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
                }
            }

            reader.Depth--;
            return sync;
        }
    }
}
