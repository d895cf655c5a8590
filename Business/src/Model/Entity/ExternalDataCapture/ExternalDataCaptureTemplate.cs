using System.Collections.Generic;

using Business.Contract.Model.ExternalDataCapture;

using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.ExternalDataCapture
{
    /// <summary>
    /// An entity that holds the definition on how to read <see cref="SourceType"/> data.
    /// </summary>
    internal class ExternalDataCaptureTemplate : BaseEntity, IExternalDataCaptureTemplate
    {
        /// <summary>
        /// The <see cref="SourceType"/>.
        /// </summary>
        private SourceType sourceType;

        /// <summary>
        /// The title of this template.
        /// </summary>
        private string title;

        /// <summary>
        /// The <see cref="IExtractionConfiguration"/>s.
        /// </summary>
        private IEnumerable<IExtractionConfiguration> extractionConfigurations;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalDataCaptureTemplate"/> class.
        /// </summary>
        /// <param name="id">The Id of the new instance.</param>
        public ExternalDataCaptureTemplate(string id)
            : base(id)
        {
        }

        /// <inheritdoc />
        public SourceType SourceType
        {
            get => this.sourceType;
            set
            {
                if (this.sourceType == value)
                {
                    return;
                }

                this.sourceType = value;

                this.RaisePropertyChanged(nameof(this.SourceType));
            }
        }

        /// <inheritdoc />
        public string Title
        {
            get => this.title;
            set
            {
                if (string.Equals(this.title, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this.title = value;

                this.RaisePropertyChanged(nameof(this.Title));
            }
        }

        /// <inheritdoc />
        public IEnumerable<IExtractionConfiguration> ExtractionConfigurations
        {
            get => this.extractionConfigurations;
            set
            {
                // Reference comparison of the sequence means a re-created sequence with the same
                // items still counts as a change. The sequence is stored unevaluated.
                if (Equals(this.extractionConfigurations, value))
                {
                    return;
                }

                this.extractionConfigurations = value;

                this.RaisePropertyChanged(nameof(this.ExtractionConfigurations));
            }
        }

        /// <inheritdoc />
        string IEntity.Id => this.Id;
    }
}
