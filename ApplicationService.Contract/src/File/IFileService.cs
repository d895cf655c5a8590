/*
 * Contract for temp files under a root directory: it lists them, creates an empty one, or creates
 * one filled from a stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace ApplicationService.Contract.File
{
    public interface IFileService
    {
        string RootDirectory { get; }

        IEnumerable<string> GetAllTempFiles();

        /// <summary>
        /// Both create methods take an optional name factory, and deleteWhenDisposed defaults to
        /// true, which ties the file to disposal of the returned ITempFile.
        /// </summary>
        ITempFile CreateTempFile(Func<string> fileNameFactory = null, bool deleteWhenDisposed = true);

        Task<ITempFile> CreateTempFileFromStreamAsync(Stream stream, Func<string> fileNameFactory = null, bool deleteWhenDisposed = true);
    }
}
