/*
 * Detects an image format from a stream's leading and trailing bytes. A fixed table of signatures,
 * each a head pattern and an optional tail pattern for one format, sets how many bytes to read
 * from the start and end. GetFormat reads both ends and closes the stream. It then tries the
 * signatures in table order and returns the first format whose patterns match, or Undefined.
 */
using Common.Contract;
using System;
using System.IO;
using System.Linq;

namespace Common.Helper
{
    public static class ImageHelper
    {
        /// <summary>
        /// Order matters because the first matching entry wins; a null head or tail means that end
        /// of the file is not checked.
        /// </summary>
        private static readonly FormatSignature[] _checkableSignatures =
        {
            // See: https://en.wikipedia.org/wiki/GIF#GIF87a
            new FormatSignature(
                FileFormatType.Gif,
                new byte[]
                {
                    // GIF89a
                    0x47,
                    0x49,
                    0x46,
                    0x38,
                    0x39,
                    0x61
                },
                null),
            new FormatSignature(
                FileFormatType.Gif,
                new byte[]
                {
                    // GIF87a
                    0x47,
                    0x49,
                    0x46,
                    0x38,
                    0x37,
                    0x61
                },
                null),
            // See: https://en.wikipedia.org/wiki/WebP#Technical_details
            new FormatSignature(
                FileFormatType.Webp,
                new byte[]
                {
                    0x52,
                    0x49,
                    0x46,
                    0x46
                },
                null),
            new FormatSignature(
                FileFormatType.Jpeg,
                new byte[]
                {
                    0xFF,
                    0xD8
                },
                new byte[]
                {
                    0xFF,
                    0xD9
                }),
            // See: http://www.libpng.org/pub/png/spec/1.2/PNG-Structure.html
            // and: http://www.libpng.org/pub/png/spec/1.2/PNG-Chunks.html
            // Note: PNG has not tail signature! Sorry! :(
            new FormatSignature(
                FileFormatType.Png,
                new byte[]
                {
                    0x89,
                    0x50,
                    0x4E,
                    0x47, // PNG
                    0x0D,
                    0x0A,
                    0x1A,
                    0x0A
                },
                null)
        };

        /// <summary>
        /// Buffer sizes are the longest head and longest tail among all signatures, so one read of
        /// each end serves every comparison; a file shorter than the longest head is rejected even
        /// if a shorter signature could match.
        /// </summary>
        private static readonly int _headLength = _checkableSignatures.Max(x => x.HeadLength);
        private static readonly int _tailLength = _checkableSignatures.Max(x => x.TailLength);

        /// <summary>
        /// The provider is invoked once and the stream it returns is disposed before any
        /// comparison, so each call needs a stream the caller no longer uses.
        /// </summary>
        public static FileFormatType GetFormat(Func<Stream> streamProvider)
        {
            var fileHead = new byte[_headLength];
            var fileTail = new byte[_tailLength];

            using (Stream fileStream = streamProvider())
            {
                var bytesRead = fileStream.Read(fileHead, 0, _headLength);
                if (bytesRead < _headLength)
                {
                    // File is too short.
                    return FileFormatType.Undefined;
                }

                // Look for physical tail.
                fileStream.Seek(-_tailLength, SeekOrigin.End);
                // The preceding seek is relative to the end, so this read fills fileTail with the
                // file's last bytes regardless of how much of the head was read.
                bytesRead = fileStream.Read(fileTail, 0, _tailLength);
                if (bytesRead < _tailLength)
                {
                    // File is too short.
                    return FileFormatType.Undefined;
                }
            }

            foreach (var checkableSignature in _checkableSignatures)
            {
                if (checkableSignature.Compare(fileHead, fileTail))
                {
                    return checkableSignature.FileFormat;
                }
            }

            return FileFormatType.Undefined;
        }

        /// <summary>
        /// A format's expected bytes at the start and, optionally, at the end of a file.
        /// </summary>
        private struct FormatSignature
        {
            private readonly byte[] _head;
            private readonly byte[] _tail;

            public FormatSignature(
                FileFormatType fileFormat,
                byte[] head,
                byte[] tail)
            {
                FileFormat = fileFormat;
                _head = head;
                _tail = tail;
            }

            public FileFormatType FileFormat { get; }

            /// <summary>
            /// Null patterns report length 0 so they never enlarge the buffer sizes computed with
            /// Max.
            /// </summary>
            public int HeadLength => _head?.Length ?? 0;

            public int TailLength => _tail?.Length ?? 0;

            /// <summary>
            /// When both patterns exist, both must match; JPEG, for example, needs its head in the
            /// first bytes and its tail in the last bytes. The head is compared against the start
            /// of the head buffer and the tail against the end of the tail buffer, so buffers
            /// longer than a pattern still line up.
            /// </summary>
            public bool Compare(byte[] head, byte[] tail)
            {
                if (_head != null)
                {
                    if (head == null)
                    {
                        return false;
                    }
                    if (head.Length < _head.Length)
                    {
                        return false;
                    }
                    if (!new ArraySegment<byte>(head, 0, _head.Length).SequenceEqual(
                        _head))
                    {
                        return false;
                    }
                }
                if (_tail != null)
                {
                    if (tail == null)
                    {
                        return false;
                    }
                    if (tail.Length < _tail.Length)
                    {
                        return false;
                    }
                    if (!new ArraySegment<byte>(
                        tail,
                        tail.Length - _tail.Length,
                        _tail.Length)
                        .SequenceEqual(_tail))
                    {
                        return false;
                    }
                }
                return true;
            }
        }
    }
}
