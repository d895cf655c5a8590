using System.Collections.Generic;
using System.Linq;

namespace ApplicationService.Contract.File
{
    /// <summary>
    /// Contains the configuration for selecting one or many files from the device storage
    /// </summary>
    public sealed class FilePickerConfiguration
    {
        /// <summary>
        /// Creates a new instance of <see cref="FilePickerConfiguration"/>.
        /// </summary>
        private FilePickerConfiguration() { }

        /// <summary>
        /// Gets the picker title.
        /// </summary>
        public string PickerTitle { get; private set; }

        /// <summary>
        /// Gets the file type to pick from the device storage.
        /// </summary>
        public IEnumerable<string> MimeTypes { get; private set; }

        /// <summary>
        /// Gets a value indicating whether more than one file can be selected.
        /// </summary>
        public bool AllowMultiSelection { get; private set; }

        /// <summary>
        /// Provides the builder of the file picker configuration.
        /// </summary>
        public sealed class Builder
        {
            private HashSet<string> _mimeTypes = new HashSet<string>();
            private string _pickerTitle;
            private bool _allowMultiSelection;


            /// <summary>
            /// Sets the title of the file picker.
            /// </summary>
            /// <param name="title">The title of the file picker.</param>
            /// <returns>The instance of <see cref="Builder"/>.</returns>
            public FilePickerConfiguration.Builder WithTitle(string title)
            {
                // The title is stored as given; null is allowed and is passed on.
                _pickerTitle = title;
                return this;
            }

            /// <summary>
            /// Adds a unique mime type to the lits of supported file types of the file picker.
            /// </summary>
            /// <param name="mimeType">The supported mimetype.</param>
            /// <returns>The instance of <see cref="Builder"/>.</returns>
            public FilePickerConfiguration.Builder WithMimeType(string mimeType)
            {
                // The set compares strings ordinally and by case, so "image/png" and "IMAGE/PNG"
                // count as two mime types.
                if (!_mimeTypes.Contains(mimeType))
                {
                    _mimeTypes.Add(mimeType);
                }

                return this;
            }
            
            /// <summary>
            /// Allows or disables the selection of more than one file.
            /// </summary>
            /// <param name="allowMultiSelection">A value whether the file picker supports selecting more than one file.</param>
            /// <returns>The instance of <see cref="Builder"/>.</returns>
            public FilePickerConfiguration.Builder WithMultiSelection(bool allowMultiSelection)
            {
                // Multi-selection is off unless it is enabled here.
                _allowMultiSelection = allowMultiSelection;
                return this;
            }

            /// <summary>
            /// Builds the instance of <see cref="FilePickerConfiguration"/> based on the builder options.
            /// </summary>
            /// <returns>The instance of <see cref="FilePickerConfiguration"/>.</returns>
            public FilePickerConfiguration Build()
            {
                // The builder's own set is handed over, not a copy, so mime types added after
                // Build also appear in configurations built earlier.
                return new FilePickerConfiguration 
                {
                    PickerTitle = _pickerTitle,
                    MimeTypes = _mimeTypes,
                    AllowMultiSelection = _allowMultiSelection
                };
            }
        }
    }
}
