using System;
using System.Collections.Generic;
using System.Linq;

namespace ApplicationService.Contract.Media.NFC
{
    /// <summary>
    /// Contains the configuration for NFC scanning.
    /// </summary>
    public sealed class NFCScanningConfiguration
    {
        /// <summary>
        /// Creates a new instance of <see cref="NFCScanningConfiguration"/>.
        /// </summary>
        private NFCScanningConfiguration() { }

        /// <summary>
        /// Gets or sets expected tag types.
        /// </summary>
        public IEnumerable<TagType> ExpectedTagTypes { get; set; }

        /// <summary>
        /// Gets or sets the message shown during scanning.
        /// </summary>
        public IObservable<string> Message { get; set; }

        /// <summary>
        /// Gets the message shown when a tag was successfully scanned
        /// </summary>
        public string OnScanCompleteMessage { get; set; }

        /// <summary>
        /// Provides the builder of the NFC scanning configuration.
        /// </summary>
        public class Builder
        {
            /// <summary>
            /// Gets or sets expected tag types.
            /// </summary>
            public IEnumerable<TagType> ExpectedTagTypes { get; set; }

            /// <summary>
            /// Gets or sets the message shown during scanning.
            /// </summary>
            public IObservable<string> Message { get; set; }

            /// <summary>
            /// Gets or sets the message shown when a tag was successfully scanned
            /// </summary>
            public string OnScanCompleteMessage { get; set; }

            /// <summary>
            /// Builds the instance of <see cref="NFCScanningConfiguration"/> based on the builder options.
            /// </summary>
            /// <returns>The created instance of <see cref="NFCScanningConfiguration"/>.</returns>
            public NFCScanningConfiguration Build()
            {
                // ToList takes a snapshot of the tag types, so later changes to the source
                // sequence do not reach the built configuration; null stays null.
                return new NFCScanningConfiguration
                {
                    ExpectedTagTypes = ExpectedTagTypes?.ToList(),
                    Message = Message,
                    OnScanCompleteMessage = OnScanCompleteMessage
                };
            }
        }
    }
}
