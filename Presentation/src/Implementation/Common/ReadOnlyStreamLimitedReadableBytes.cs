using System;
using System.IO;

namespace Common.Streams
{
    /// <summary>
    /// Reads an inner stream from its current position up to a fixed number of bytes, so a file
    /// still being written is read only up to the length taken when it was opened.
    /// </summary>
    public class ReadOnlyStreamLimitedReadableBytes : Stream
    {
        private readonly Stream _innerStream;
        private readonly long _readableBytes;
        private long _position;

        public ReadOnlyStreamLimitedReadableBytes(Stream innerStream, long readableBytes)
        {
            _innerStream = innerStream;
            _readableBytes = readableBytes;
        }

        public override bool CanRead => true;

        public override bool CanSeek => false;

        public override bool CanWrite => false;

        public override long Length => _readableBytes;

        public override long Position
        {
            get => _position;
            set => throw new NotSupportedException();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            var read = _innerStream.Read(buffer, offset, (int)Math.Min(count, _readableBytes - _position));
            _position += read;
            return read;
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

        public override void SetLength(long value) => throw new NotSupportedException();

        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _innerStream.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
