namespace ApplicationService.Contract.Media
{
    /// <summary>
    /// Contains the configuration for PDF document editing.
    /// </summary>
    public sealed class PdfDocumentEditingConfiguration
    {
        /// <summary>
        /// Creates a new instance of <see cref="PdfDocumentEditingConfiguration"/>.
        /// </summary>
        private PdfDocumentEditingConfiguration() { }

        /// <summary>
        /// Gets the title of the pdf editing module.
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// Gets the file path of the PDF document which should be edited
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        /// Provides the builder of the pdf document configuration.
        /// </summary>
        public class Builder
        {
            /// <summary>
            /// Gets the title of the pdf editing module.
            /// </summary>
            public string Title { get; set; }

            /// <summary>
            /// Gets the path of the pdf document to be edited.
            /// </summary>
            public string FilePath { get; set; }

            /// <summary>
            /// Builds the instance of <see cref="PdfDocumentEditingConfiguration"/> based on the builder options.
            /// </summary>
            /// <returns>The created instance of <see cref="PdfDocumentEditingConfiguration"/>.</returns>
            public PdfDocumentEditingConfiguration Build()
            {
                // Title and FilePath are passed through unchanged, and either may be null.
                return new PdfDocumentEditingConfiguration
                {
                    Title = Title,
                    FilePath = FilePath
                };
            }
        }
    }
}
