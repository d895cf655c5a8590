namespace ApplicationService.Contract.Media
{
    /// <summary>
    /// Contains the configuration for editing an image.
    /// </summary>
    public sealed class ImageEditingConfiguration
    {
        /// <summary>
        /// Creates a new instance of <see cref="ImageEditingConfiguration"/>.
        /// </summary>
        private ImageEditingConfiguration() { }

        /// <summary>
        /// Gets the title of the image editing module.
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// Gets the file path of the image which should be edited
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        /// Provides the builder of the image editing configuration.
        /// </summary>
        public class Builder
        {
            /// <summary>
            /// Gets the title of the image editing module.
            /// </summary>
            public string Title { get; set; }

            /// <summary>
            /// Gets the path of the image file to be edited.
            /// </summary>
            public string FilePath { get; set; }

            /// <summary>
            /// Builds the instance of <see cref="ImageEditingConfiguration"/> based on the builder options.
            /// </summary>
            /// <returns>The created instance of <see cref="ImageEditingConfiguration"/>.</returns>
            public ImageEditingConfiguration Build()
            {
                // Neither Title nor FilePath is checked here, so a null or missing path reaches
                // the editing service as given.
                return new ImageEditingConfiguration
                {
                    Title = Title,
                    FilePath = FilePath
                };
            }
        }
    }
}
