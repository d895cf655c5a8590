#pragma warning disable IDE0081 // Remove unnecessary import
#pragma warning disable CS0612
#pragma warning disable CS0414
#pragma warning disable IDE0023 
#pragma warning disable IDE0025 
#pragma warning disable IDE0044 
#pragma warning disable SA1312 

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    public sealed class ResourceTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.ResourceType>
    {
        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.ResourceType value, global::MessagePack.MessagePackSerializerOptions options)
        {
            writer.Write((int)value);
        }

        public global::CoreWebApi.Sync.ResourceType Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            return (global::CoreWebApi.Sync.ResourceType)reader.ReadInt32();
        }
    }
}
