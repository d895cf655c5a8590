/*
 * Requires a single get-and-set Title string.
 */
using MessagePack;

namespace CoreWebApi.Models.Interface
{
    public interface ITag
    {
        string Title { get; set; }
    }
}
