namespace ApplicationService.Contract.Media
{
    /// <summary>
    /// Contains the configuration for scanning a document.
    /// </summary>
    public sealed class DocumentScanningConfiguration
    {
        /// <summary>
        /// Creates a new instance of <see cref="DocumentScanningConfiguration"/>.
        /// </summary>
        private DocumentScanningConfiguration() { }

        /// <summary>
        /// Gets the title of the document scanning module.
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// Provides the builder of the document scanning configuration.
        /// </summary>
        public class Builder
        {
            /// <summary>
            /// Gets the title of the document scanning module.
            /// </summary>
            public string Title { get; set; }

            /// <summary>
            /// Builds the instance of <see cref="DocumentScanningConfiguration"/> based on the builder options.
            /// </summary>
            /// <returns>The created instance of <see cref="DocumentScanningConfiguration"/>.</returns>
            public DocumentScanningConfiguration Build()
            {
                // Title is passed through unchanged and may be null.
                return new DocumentScanningConfiguration
                {
                    Title = Title
                };
            }
        }
    }
}
