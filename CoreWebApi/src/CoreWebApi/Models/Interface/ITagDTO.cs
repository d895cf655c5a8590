/*
 * Requires a get-and-set Tags collection of strings.
 */
using MessagePack;
using System.Collections.Generic;

namespace CoreWebApi.Models.Interface
{
    public interface ITagDTO
    {
        ICollection<string> Tags { get; set; }
    }
}
