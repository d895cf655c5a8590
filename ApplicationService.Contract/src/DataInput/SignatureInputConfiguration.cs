using Common.Helper;
using System.Drawing;

namespace ApplicationService.Contract.DataInput
{
    /// <summary>
    /// Contains the configuration for the signature input.
    /// </summary>
    public sealed class SignatureInputConfiguration : IDataInputConfiguration
    {
        /// <summary>
        /// The constructor is private, so instances come only from Builder.Build.
        /// </summary>
        private SignatureInputConfiguration() { }

        /// <summary>
        /// Gets the width of the the digital input draw-pad.
        /// </summary>
        public uint SignaturePadWidth { get; private set; }

        /// <summary>
        /// Gets the height of the the digital input draw-pad.
        /// </summary>
        public uint SignaturePadHeight { get; private set; }

        /// <summary>
        /// Gets the path width of the digital signature.
        /// </summary>
        public float PathWidth { get; private set; }

        /// <summary>
        /// Gets the path color of the digital signature.
        /// </summary>
        public Color PathColor { get; private set; }

        /// <summary>
        /// Gets the title of the input dialog.
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// Gets the message of the input dialog.
        /// </summary>
        public string Message { get; private set; }
        
        /// <summary>
        /// Provides the builder of the signature input configuration.
        /// </summary>
        public class Builder
        {
            /// <summary>
            /// Gets or sets the width of the the digital input draw-pad.
            /// </summary>
            public uint SignaturePadWidth { get; set; }

            /// <summary>
            /// Gets or sets the height of the the digital input draw-pad.
            /// </summary>
            public uint SignaturePadHeight { get; set; }

            /// <summary>
            /// Gets or sets the path width of the digital signature.
            /// </summary>
            public float PathWidth { get; set; }

            /// <summary>
            /// Gets or sets the path color of the digital signature.
            /// </summary>
            public Color PathColor { get; set; } = ColorHelper.FromHexString("#01579b");

            /// <summary>
            /// Gets or sets the title of the input dialog.
            /// </summary>
            public string Title { get; set; }

            /// <summary>
            /// Gets or sets the message of the input dialog.
            /// </summary>
            public string Message { get; set; }

            /// <summary>
            /// Builds the instance of <see cref="SignatureInputConfiguration"/> based on the builder options.
            /// </summary>
            /// <returns>The created instance of <see cref="SignatureInputConfiguration"/>.</returns>
            public SignatureInputConfiguration Build()
            {
                // The pad size and PathWidth have no initializer, so they are zero unless they are
                // set.
                return new SignatureInputConfiguration
                {
                    SignaturePadWidth = SignaturePadWidth,
                    SignaturePadHeight = SignaturePadHeight,
                    PathWidth = PathWidth,
                    PathColor = PathColor,
                    Title = Title,
                    Message = Message,
                };
            }
        }
    }
}
