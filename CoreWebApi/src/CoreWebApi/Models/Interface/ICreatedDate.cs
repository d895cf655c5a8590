/*
 * Requires one get-and-set CreatedDate; other interfaces here declare their own CreatedDate, which
 * a class implementing both can satisfy with one property.
 */
using MessagePack;
using System;

namespace CoreWebApi.Models.Interface
{
    public interface ICreatedDate
    {
        DateTime CreatedDate { get; set; }
    }
}
