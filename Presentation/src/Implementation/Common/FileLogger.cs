/*
 * Writes log lines to an encrypted file in a directory supplied by a provider, and returns
 * decrypting readers for this run's file and the previous run's file. The constructor first
 * renames the existing current file to the last-log name, replacing any older copy. It then
 * creates a new current file and wraps it in an encryption stream and a text writer. Every log
 * call writes and then flushes all three layers, so the file can be read while it is still open.
 * Readers go through the content encryption service's decryption stream.
 */
using System.IO;
using System.Text;
using Business.Contract.Service.ContentEncryption;
using Common.Contract.Logger;
using Common.Extension;
using Common.Logger;
using Common.Streams;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Common
{
    public class FileLogger : AbstractLogger, ILogProvider
    {
        private const string CurrentLogFileName = "AppLog.txt";
        private const string LastLogFileName = "AppLog.last.txt";

        private readonly IContentEncryptionService _contentEncryptionService;
        private readonly ILogDirectoryPathProvider _logFilePathProvider;

        private readonly string _logDirectoryPath;
        private readonly string _currentLogFilePath;
        private readonly string _lastLogFilePath;

        private Stream _logFileStream;
        private Stream _logStream;
        private StreamWriter _streamWriter;

        public FileLogger(
            IContentEncryptionService contentEncryptionService,
            ILogDirectoryPathProvider logFilePathProvider,
            string name
        ) : base(name)
        {
            contentEncryptionService.AssertNotNull(nameof(contentEncryptionService));
            logFilePathProvider.AssertNotNull(nameof(logFilePathProvider));

            _contentEncryptionService = contentEncryptionService;
            _logFilePathProvider = logFilePathProvider;

            _logDirectoryPath = _logFilePathProvider.GetLogDirectoryPath();
            _currentLogFilePath = Path.Combine(_logDirectoryPath, CurrentLogFileName);
            _lastLogFilePath = Path.Combine(_logDirectoryPath, LastLogFileName);

            // The old last-log file is deleted first because File.Move throws when the destination
            // already exists.
            if (File.Exists(_currentLogFilePath))
            {
                if (File.Exists(_lastLogFilePath))
                {
                    File.Delete(_lastLogFilePath);
                }

                File.Move(_currentLogFilePath, _lastLogFilePath);
            }

            OpenStreamForFileLogging();
        }

        public override void Dispose()
        {
            // The writer is disposed first so that its buffered text passes through the encryption
            // stream before the file stream closes.
            _streamWriter.Dispose();
            _logStream.Dispose();
            _logFileStream.Dispose();
        }

        public StreamReader GetLastLog()
        {
            return GetStreamReaderFromEncryptedFile(_lastLogFilePath);
        }

        /// <summary>
        /// Reads the file this instance is still writing; the writer shares read and the reader
        /// shares read and write, so the opens coexist.
        /// </summary>
        public StreamReader GetCurrentLog()
        {
            // The writer holds write access, so this open must share ReadWrite or it fails.
            var fileStream = File.Open(_currentLogFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            var fileLength = fileStream.Length;
            // Rounds the length down to a multiple of 16: a 100-byte file gives an offset of 96,
            // so the last 4 bytes are not handed to decryption.
            var offset = fileLength - fileLength % 16;

            var logStream = new ReadOnlyStreamLimitedReadableBytes(fileStream, offset);
            return GetStreamReaderFromEncryptedStream(logStream);
        }

        protected override void DoLog(LogLevel logLevel, string log)
        {
            _streamWriter.WriteLine(log + "                ");
            // Flushing on every call keeps the file on disk up to date for GetCurrentLog and in
            // case the process stops abruptly.
            Flush();
        }

        /// <summary>
        /// Flushes from the outer layer inward, so the writer's buffer reaches the encryption
        /// stream and then the file. Flushing only the file stream would leave data behind in the
        /// upper layers.
        /// </summary>
        private void Flush()
        {
            _streamWriter.Flush();
            _logStream.Flush();
            _logFileStream.Flush();
        }

        private StreamReader GetStreamReaderFromEncryptedFile(string path)
        {
            if (!File.Exists(path))
            {
                // Returns null when no previous log exists, so callers of GetLastLog must check
                // for it.
                return null;
            }

            var fileInfo = new FileInfo(path);
            // A file over 6,000,000 bytes is not decrypted; the caller gets a reader over a short
            // UTF-8 message instead.
            if (fileInfo.Length > 6000000)
            {
                var logString = "Log file exceeds 6MB.";
                var logBuffer = Encoding.UTF8.GetBytes(logString);
                var logMemoryStream = new MemoryStream(logBuffer);
                return new StreamReader(logMemoryStream);
            }

            var fileStream = File.OpenRead(path);
            return GetStreamReaderFromEncryptedStream(fileStream);
        }

        private StreamReader GetStreamReaderFromEncryptedStream(Stream stream)
        {
            // .Result blocks the caller until the async stream creation finishes.
            var decryptionStream = _contentEncryptionService.CreateDecryptionOutputStreamAsync(stream, true).Result;
            return new StreamReader(decryptionStream);
        }

        private void OpenStreamForFileLogging()
        {
            // FileMode.Create truncates the file or creates it. FileShare.Read lets GetCurrentLog
            // open the same file while this logger writes to it.
            _logFileStream = File.Open(_currentLogFilePath, FileMode.Create, FileAccess.Write, FileShare.Read);
            _logStream = _contentEncryptionService.CreateEncryptionInputStreamAsync(_logFileStream, false).Result;
            _streamWriter = new StreamWriter(_logStream);
        }
    }
}
