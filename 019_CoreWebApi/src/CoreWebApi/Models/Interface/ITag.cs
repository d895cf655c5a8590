using MessagePack;

namespace CoreWebApi.Models.Interface
{
    /// <summary>
    /// Tag shown by its title alone.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public interface ITag
    {
        string Title { get; set; }
    }
}
