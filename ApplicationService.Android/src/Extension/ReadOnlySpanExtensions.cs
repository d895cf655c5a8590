/*
 * Reads a 1- to 4-byte integer from part of a byte span by zero-padding the slice to 2 or 4 bytes,
 * optionally reversing it, and converting it with BitConverter.
 */
using Android.Net;
using System;
using System.Linq;

namespace ApplicationService.Android.Extension
{
  internal static class ReadOnlySpanExtensions
  {
    public static int ExtractInt(this ReadOnlySpan<byte> span, int startIndex, int length, bool littleEndian)
    {
      // Lengths 1 and 2 become 2 bytes and 3 and 4 become 4 bytes; length 3 gets one leading zero
      // byte.
      var targetLength = length <= 2 ? 2 : 4;
      var bytes = Enumerable.Range(0, targetLength - length)
                            .Select(_ => (byte)0x0)
                            .Concat(span.Slice(startIndex, length)
                            .ToArray())
                            .ToArray();

      if (littleEndian)
        bytes = bytes.Reverse().ToArray();

      return targetLength == 2 
        ? BitConverter.ToInt16(bytes, 0) 
        : BitConverter.ToInt32(bytes, 0);
    }
  }
}
