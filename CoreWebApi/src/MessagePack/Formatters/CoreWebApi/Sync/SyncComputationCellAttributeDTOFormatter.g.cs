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
    public sealed class SyncComputationCellAttributeDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncComputationCellAttributeDTO>
    {
        private static global::System.ReadOnlySpan<byte> GetSpan_VersionReference() => new byte[17] { 176, 86, 101, 114, 115, 105, 111, 110, 82, 101, 102, 101, 114, 101, 110, 99, 101 };

        private static global::System.ReadOnlySpan<byte> GetSpan_Sheet() => new byte[6] { 165, 83, 104, 101, 101, 116 };

        private static global::System.ReadOnlySpan<byte> GetSpan_Cell() => new byte[5] { 164, 67, 101, 108, 108 };

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncComputationCellAttributeDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            writer.WriteMapHeader(3);
            writer.WriteRaw(GetSpan_VersionReference());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.VersionReference, options);
            writer.WriteRaw(GetSpan_Sheet());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Sheet, options);
            writer.WriteRaw(GetSpan_Cell());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Cell, options);
        }

        public global::CoreWebApi.Sync.SyncComputationCellAttributeDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            int num = reader.ReadMapHeader();
            global::CoreWebApi.Sync.SyncComputationCellAttributeDTO sync = new global::CoreWebApi.Sync.SyncComputationCellAttributeDTO();
            for (int i = 0; i < num; i++)
            {
                global::System.ReadOnlySpan<byte> stringKey = CodeGenHelpers.ReadStringSpan(ref reader);
                switch (stringKey.Length)
                {
                    default:
                        reader.Skip();
                        continue;
                    case 16:
                        if (!stringKey.SequenceEqual(GetSpan_VersionReference().Slice(1)))
                        {
                            reader.Skip();
                        }
                        else
                        {
                            sync.VersionReference = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        }

                        continue;
                    case 4:
                        if (AutomataKeyGen.GetKey(ref stringKey) != 1819043139)
                        {
                            reader.Skip();
                        }
                        else
                        {
                            sync.Cell = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        }

                        continue;
                    case 5:
                        if (AutomataKeyGen.GetKey(ref stringKey) != 499917350995L)
                        {
                            reader.Skip();
                        }
                        else
                        {
                            sync.Sheet = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        }

                        continue;
                }
            }

            reader.Depth--;
            return sync;
        }
    }
}
