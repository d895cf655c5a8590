/*
 * Wraps a resource service so every delete, existence check and stream request is logged and then
 * handed to the inner service, which does all real work. Messages are built through lazy
 * factories, so formatting and ToLogString calls run only if the logger takes that level. Streams
 * opened for writing come back wrapped in a nested stream decorator that tracks length and
 * position and logs them on close; other streams are returned as is.
 */
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Contract.Service.Resource;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Extension.Entity.Project;
using Presentation.Extension.Entity.Resource;
using Presentation.Extension.Entity.User;

namespace Presentation.Implementation.Business
{
    /// <summary>
    ///     A logging decorator for <see cref="IResourceService" />.
    /// </summary>
    internal class ResourceServiceLoggingDecorator : IResourceService
    {
        private readonly ILogger _logger;

        private readonly IResourceService _innerService;

        /// <summary>
        /// Both dependencies are required; a null logger or inner service fails here rather than on
        /// the first logged call.
        /// </summary>
        public ResourceServiceLoggingDecorator(ILogger logger, IResourceService innerService)
        {
            logger.AssertNotNull(nameof(logger));
            innerService.AssertNotNull(nameof(innerService));
            _logger = logger;
            _innerService = innerService;
        }

        /// <inheritdoc>
        ///     <cref>IResourceService.DeleteAppScopeResourcesAsync</cref>
        /// </inheritdoc>
        public Task DeleteAppScopeResourcesAsync()
        {
            // Logging comes before the call, so the entry appears even if the deletion then fails.
            _logger.LazyLog(LogLevel.Info, () => "Deleting App Scope Resources ...");
            return _innerService.DeleteAppScopeResourcesAsync();
        }

        /// <inheritdoc>
        ///     <cref>IResourceService.DeleteProjectScopeResources</cref>
        /// </inheritdoc>
        public void DeleteProjectScopeResources(IUser user, IProject project)
        {
            // The sync and async project deletions log the same message, so the log does not tell
            // which variant ran.
            _logger.LazyLog(LogLevel.Info,
                () => $"Deleting Project Scope Resources for {user.ToLogString()}, [{project.ToLogString()}]...");
            _innerService.DeleteProjectScopeResources(user, project);
        }

        /// <inheritdoc>
        ///     <cref>IResourceService.DeleteProjectScopeResourcesAsync</cref>
        /// </inheritdoc>
        public Task DeleteProjectScopeResourcesAsync(IUser user, IProject project)
        {
            _logger.LazyLog(LogLevel.Info,
                () => $"Deleting Project Scope Resources for {user.ToLogString()}, [{project.ToLogString()}]...");
            return _innerService.DeleteProjectScopeResourcesAsync(user, project);
        }

        /// <inheritdoc>
        ///     <cref>IResourceService.DeleteResourceAsync</cref>
        /// </inheritdoc>
        public Task<bool> DeleteResourceAsync(IResourceDescription resourceDescription)
        {
            _logger.LazyLog(LogLevel.Info, () => $"Deleting resource {resourceDescription.ToLogString()}]...");
            return _innerService.DeleteResourceAsync(resourceDescription);
        }

        /// <inheritdoc>
        ///     <cref>IResourceService.DeleteUserScopeResourcesAsync</cref>
        /// </inheritdoc>
        public Task DeleteUserScopeResourcesAsync(IUser user)
        {
            _logger.LazyLog(LogLevel.Info, () => $"Deleting User Scope Resources for {user.ToLogString()}...");
            return _innerService.DeleteUserScopeResourcesAsync(user);
        }

        /// <inheritdoc>
        ///     <cref>IResourceService.Exists</cref>
        /// </inheritdoc>
        public bool Exists(IResourceDescription resourceDescription)
        {
            // The inner check runs first because the log line reports its result.
            var exists = _innerService.Exists(resourceDescription);
            _logger.LazyLog(LogLevel.Debug, () => $"{resourceDescription.ToLogString()} Exists -> {exists}");
            return exists;
        }

        /// <inheritdoc>
        ///     <cref>IResourceService.GetResourceStreamAsync</cref>
        /// </inheritdoc>
        public async Task<System.IO.Stream> GetResourceStreamAsync(IResourceDescription resourceDescription,
                                                                    AccessMode accessMode = AccessMode.Read)
        {
            // Reads log at Trace and other modes at Info, so routine reads stay quiet while writes
            // stay visible at normal levels.
            _logger.LazyLog(accessMode == AccessMode.Read ? LogLevel.Trace : LogLevel.Info,
                () => $"GetResourceStreamAsync {resourceDescription.ToLogString()} [AccessMode: {accessMode.ToString()}]");
            var innerStream = await _innerService.GetResourceStreamAsync(resourceDescription, accessMode);
            // Only write streams are wrapped so their close is logged with final length and
            // position; every other mode gets the inner stream itself.
            if (accessMode == AccessMode.Write)
            {
                return new StreamClosedLoggingDecorator(innerStream, resourceDescription.ResourceId, _logger,
                    LogLevel.Info);
            }

            return innerStream;
        }

        /// <summary>
        /// Forwards every Stream member to the inner stream, records length and position after each
        /// read, seek, resize, write and dispose, and logs them when closed.
        /// </summary>
        private class StreamClosedLoggingDecorator : System.IO.Stream
        {
            private readonly System.IO.Stream _innerStream;

            private readonly string _streamId;

            private readonly ILogger _logger;

            private readonly LogLevel _logLevel;

            /// <summary>
            /// Nullable so the close log prints an empty value when the inner stream never reported
            /// one.
            /// </summary>
            private long? _lastKnownLength;

            private long? _lastKnownPosition;

            /// <summary>
            /// Holds an exception from disposing the inner stream until Close has logged, then
            /// Close rethrows and clears it so it is thrown once.
            /// </summary>
            private System.Exception _disposeException;

            public StreamClosedLoggingDecorator(System.IO.Stream innerStream, string streamId, ILogger logger,
                                                LogLevel logLevel)
            {
                _innerStream = innerStream;
                _streamId = streamId;
                _logger = logger;
                _logLevel = logLevel;
            }

            /// <inheritdoc>
            ///     <cref>Stream.CanRead</cref>
            /// </inheritdoc>
            public override bool CanRead => _innerStream.CanRead;

            /// <inheritdoc>
            ///     <cref>Stream.CanSeek</cref>
            /// </inheritdoc>
            public override bool CanSeek => _innerStream.CanSeek;

            /// <inheritdoc>
            ///     <cref>Stream.CanWrite</cref>
            /// </inheritdoc>
            public override bool CanWrite => _innerStream.CanWrite;

            /// <inheritdoc>
            ///     <cref>Stream.Length</cref>
            /// </inheritdoc>
            public override long Length => _innerStream.Length;

            /// <inheritdoc>
            ///     <cref>Stream.Position</cref>
            /// </inheritdoc>
            public override long Position
            {
                get { return _innerStream.Position; }

                set { _innerStream.Position = value; }
            }

            /// <inheritdoc>
            ///     <cref>Stream.Flush</cref>
            /// </inheritdoc>
            public override void Flush()
            {
                _innerStream.Flush();
            }

            /// <inheritdoc>
            ///     <cref>Stream.Read</cref>
            /// </inheritdoc>
            public override int Read(byte[] buffer, int offset, int count)
            {
                // bytesRead is the fallback: if Length or Position throws, the last known position
                // is advanced by that many bytes instead.
                var bytesRead = _innerStream.Read(buffer, offset, count);
                TrySetLastKnownLengthAndPosition(bytesRead);
                return bytesRead;
            }

            /// <inheritdoc>
            ///     <cref>Stream.Seek</cref>
            /// </inheritdoc>
            public override long Seek(long offset, System.IO.SeekOrigin origin)
            {
                var seekedPosition = _innerStream.Seek(offset, origin);
                TrySetLastKnownLengthAndPosition(seekedPosition);
                return seekedPosition;
            }

            /// <inheritdoc>
            ///     <cref>Stream.SetLength</cref>
            /// </inheritdoc>
            public override void SetLength(long value)
            {
                _innerStream.SetLength(value);
                // No fallback count is passed, so a failed query leaves the last known values as
                // they were.
                TrySetLastKnownLengthAndPosition();
            }

            /// <inheritdoc>
            ///     <cref>Stream.Write</cref>
            /// </inheritdoc>
            public override void Write(byte[] buffer, int offset, int count)
            {
                _innerStream.Write(buffer, offset, count);
                // count is the fallback advance: writing 100 bytes after a recorded position of
                // 200 records 300 if the stream can no longer report its position.
                TrySetLastKnownLengthAndPosition(count);
            }

            /// <inheritdoc>
            ///     <cref>Stream.Dispose</cref>
            /// </inheritdoc>
            protected override void Dispose(bool disposing)
            {
                // Length and Position are captured before the inner stream is disposed, since a
                // disposed stream may throw when queried.
                base.Dispose(disposing);
                TrySetLastKnownLengthAndPosition();
                try
                {
                    // Exceptions from the inner stream are held back until Close has reached
                    // the log call.
                    _innerStream.Dispose();
                }
                catch (System.Exception exception)
                {
                    _disposeException = exception;
                }
            }

            /// <inheritdoc>
            ///     <cref>Stream.Close</cref>
            /// </inheritdoc>
            public override void Close()
            {
                // base.Close calls Dispose(true), which records the final values and disposes the
                // inner stream before the log below.
                base.Close();
                try
                {
                    // The inner stream was already disposed through Dispose; an exception from
                    // closing it again is discarded so that only a dispose failure is rethrown.
                    _innerStream.Close();
                }
                catch
                {
                    // ignored
                }

                // Logs once per Close with the last recorded length and position.
                _logger.LazyLog(_logLevel,
                    () => $"Stream [Id: {_streamId}] closed [Length: {_lastKnownLength}, Position: {_lastKnownPosition}]");
                // Clearing before throwing keeps a second Close from rethrowing the same
                // exception.
                var disposeException = _disposeException;
                _disposeException = null;
                if (disposeException != null)
                {
                    // ExceptionDispatchInfo keeps the original stack trace of the inner dispose
                    // failure.
                    ExceptionDispatchInfo.Capture(disposeException).Throw();
                }
            }

            /// <summary>
            /// Returns true when both values were read; on failure only the position is estimated,
            /// by adding count to the last known position (starting from 0), and the length keeps
            /// its previous value.
            /// </summary>
            private bool TrySetLastKnownLengthAndPosition(long? count = null)
            {
                try
                {
                    _lastKnownLength = Length;
                    _lastKnownPosition = Position;
                    return true;
                }
                catch
                {
                    if (count.HasValue)
                    {
                        _lastKnownPosition = _lastKnownPosition.GetValueOrDefault() + count.Value;
                    }
                }

                return false;
            }
        }
    }
}
