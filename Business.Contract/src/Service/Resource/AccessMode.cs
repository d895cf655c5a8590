/*
 * Access flags for resource streams. Read is zero, so Write is the only bit.
 */
using System;
namespace Business.Contract.Service.Resource
{
    [Flags]
    public enum AccessMode
    {
        /// <summary>
        /// As zero, HasFlag(Read) returns true for any value.
        /// </summary>
        Read = 0,
        Write = 1
    }
}
