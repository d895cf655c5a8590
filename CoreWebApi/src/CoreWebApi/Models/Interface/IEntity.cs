/*
 * Requires a string Id; interfaces here that also declare Id do not extend this one, but one class
 * property can satisfy both.
 */
using MessagePack;

namespace CoreWebApi.Models.Interface
{
    public interface IEntity
    {
        string Id { get; set; }
    }
}
