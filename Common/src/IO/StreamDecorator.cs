using Common.Extension;
using System;
using System.IO;

namespace Common.IO
{
    /// <summary>
    /// A stream that reads and writes through another and disposes what it is tied to with it, for example the
    /// temporary file the inner stream reads, so the file lives exactly as long as its reader.
    /// </summary>
    public class StreamDecorator : Stream
    {
        private readonly Stream _stream;
        private readonly IDisposable _owned;

        public StreamDecorator(Stream stream, IDisposable owned)
        {
            stream.AssertNotNull(nameof(stream));

            _stream = stream;
            _owned = owned;
        }

        public override bool CanRead => _stream.CanRead;

        public override bool CanSeek => _stream.CanSeek;

        public override bool CanWrite => _stream.CanWrite;

        public override long Length => _stream.Length;

        public override long Position
        {
            get => _stream.Position;
            set => _stream.Position = value;
        }

        public override void Flush() => _stream.Flush();

        public override int Read(byte[] buffer, int offset, int count) => _stream.Read(buffer, offset, count);

        public override long Seek(long offset, SeekOrigin origin) => _stream.Seek(offset, origin);

        public override void SetLength(long value) => _stream.SetLength(value);

        public override void Write(byte[] buffer, int offset, int count) => _stream.Write(buffer, offset, count);

        /// <summary>
        /// The inner stream is closed before what it is tied to, so a temporary file is no longer open when it is
        /// deleted.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _stream.Dispose();
                _owned?.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
