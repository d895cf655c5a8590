using ApplicationService.Contract.File;
using System.IO;

namespace ApplicationService.Contract.Extension.File
{
    /// <summary>
    /// Provides extension methods for <see cref="ITempFile"/>.
    /// </summary>
    public static class ITempFileExtensions
    {
        /// <summary>
        /// Opens the temp file for reading.
        /// </summary>
        /// <param name="tempFile">The temp file.</param>
        /// <returns>The file stream.</returns>
        public static FileStream OpenRead(this ITempFile tempFile)
        {
            return System.IO.File.OpenRead(tempFile.FilePath);
        }

        /// <summary>
        /// Opens the temp file for writing.
        /// </summary>
        /// <param name="tempFile">The temp file.</param>
        /// <returns>The file stream.</returns>
        public static FileStream OpenWrite(this ITempFile tempFile)
        {
            return System.IO.File.OpenWrite(tempFile.FilePath);
        }

        /// <summary>
        /// Gets a value indicating whether a file with the specified file path exists.
        /// </summary>
        /// <param name="tempFile">The temp file.</param>
        /// <returns><code>True</code> if the file exists, <code>False</code> otherwise.</returns>
        public static bool Exists(this ITempFile tempFile)
        {
            return System.IO.File.Exists(tempFile.FilePath);
        }

        /// <summary>
        /// Attempts to create a new temp file.
        /// </summary>
        /// <param name="tempFile">The temp file.</param>
        /// <returns><code>True</code> if the file was successfully created, <code>False</code> otherwise.</returns>
        public static bool TryCreate(this ITempFile tempFile)
        {
            // An existing file counts as a failed create, so that existing content is never
            // truncated.
            if (Exists(tempFile))
            {
                return false;
            }

            try
            {
                // The stream is disposed at once; the file is only created and is left empty.
                using (System.IO.File.Create(tempFile.FilePath))
                {
                    return true;
                }
            }
            catch
            {
                // Any failure, such as an invalid path or missing access rights, is reported as
                // false instead of an exception.
                return false;
            }
        }
    }
}
