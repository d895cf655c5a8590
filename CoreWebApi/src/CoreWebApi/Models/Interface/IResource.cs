/*
 * Requires a single get-and-set Url string on implementers.
 */
using MessagePack;

namespace CoreWebApi.Models.Interface
{
    public interface IResource
    {
        string Url { get; set; }
    }
}
