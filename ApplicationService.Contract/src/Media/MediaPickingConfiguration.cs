using System.Collections.Generic;

namespace ApplicationService.Contract.Media
{
    /// <summary>
    /// Contains the configuration for picking media from the device gallery .
    /// </summary>
    public sealed class MediaPickingConfiguration
    {
        /// <summary>
        /// Creates a new instance of <see cref="MediaPickingConfiguration"/>.
        /// </summary>
        private MediaPickingConfiguration() { /* nothing to do here */ }

        /// <summary>
        /// Gets a enumerable of supported media types.
        /// </summary>
        public IEnumerable<MediaType> MediaTypes { get; private set; }

        /// <summary>
        /// Gets the selection limit of the pick task.
        /// </summary>
        public int SelectionLimit { get; private set; }

        /// <summary>
        /// Provides the builder of the media picking configuration.
        /// </summary>
        public class Builder
        {
            private HashSet<MediaType> _mediaTypes = new HashSet<MediaType>();

            private int _selectionLimit;

            /// <summary>
            /// Adds the specified media type to the list of supported media types.
            /// </summary>
            /// <param name="mediaType">The media type.</param>
            /// <returns>The instance of the <see cref="Builder"/>.</returns>
            public MediaPickingConfiguration.Builder WithMediaType(MediaType mediaType)
            {
                // The HashSet already ignores duplicates, so adding the same media type twice
                // leaves a single entry.
                if (!_mediaTypes.Contains(mediaType))
                {
                    _mediaTypes.Add(mediaType);
                }

                return this;
            }

            /// <summary>
            /// Defines the maximum selection limit of items that can be selected via the picker.
            /// </summary>
            /// <param name="selectionLimit">The maximum selection limit.</param>
            /// <returns>The instance of <see cref="Builder"/>.</returns>
            public MediaPickingConfiguration.Builder WithSelectionLimit(int selectionLimit)
            {
                // The value is stored without a check; zero is the default if this is never
                // called.
                _selectionLimit = selectionLimit;
                return this;
            }

            /// <summary>
            /// Builds the instance of <see cref="MediaPickingConfiguration"/> based on the builder options.
            /// </summary>
            /// <returns>The created instance of <see cref="MediaPickingConfiguration"/>.</returns>
            public MediaPickingConfiguration Build()
            {
                // The builder's own set is handed over, not a copy, so a later WithMediaType on
                // the same builder also changes MediaTypes of a configuration built earlier.
                return new MediaPickingConfiguration
                {
                    MediaTypes = _mediaTypes,
                    SelectionLimit = _selectionLimit
                };
            }
        }
    }
}
