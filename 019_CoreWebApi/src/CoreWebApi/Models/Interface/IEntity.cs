using MessagePack;

namespace CoreWebApi.Models.Interface
{
    /// <summary>
    /// Minimal identity contract, serialized with "Id" as its key.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public interface IEntity
    {
        string Id { get; set; }
    }
}
