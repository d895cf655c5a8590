using System;
using System.IO;
using System.Threading.Tasks;

namespace Presentation.ViewModel.Picker.File
{
    /// <summary>
    /// Base file data item
    /// </summary>
    public interface IFileOptionViewModel : IOptionViewModel
    {
        /// <summary>
        /// Created date of the file
        /// </summary>
        DateTime CreatedDate { get; }

        /// <summary>
        /// Stringified version of the created date
        /// </summary>
        string CreatedDateString { get; }

        /// <summary>
        /// Loads the thumbnail only when it is requested.
        /// </summary>
        Func<Task<Stream>> AsyncFileThumbnailProvider { get; }
    }
}
