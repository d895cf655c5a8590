/*
 * Holds how a process is displayed: an icon string, two flags, and four header field templates for
 * label, thumbnail, title and subtitle. Each setter skips a value equal to the current one and
 * otherwise raises change notification under the property's own name. UpdateFrom copies all seven
 * properties from another template in one pass, so a synchronization run raises notifications only
 * for fields that actually differ. Equals and GetHashCode are not overridden in this class.
 */
using System;
using Business.Contract.Model.Common.Item.Template;
using Business.Contract.Model.Process;
using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.Process
{
    internal class ProcessDisplayTemplate : BaseEntity, IProcessDisplayTemplate, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IProcessDisplayTemplate>
    {
        private string _icon;
        private bool _customPositioning;
        private bool _planViewerPreview;
        private IProcessHeaderDisplayFieldTemplate _labelHeaderFieldTemplate;
        private IProcessHeaderDisplayFieldTemplate _thumbnailHeaderFieldTemplate;
        private IProcessHeaderDisplayFieldTemplate _titleHeaderFieldTemplate;
        private IProcessHeaderDisplayFieldTemplate _subtitleHeaderFieldTemplate;

        /// <inheritdoc />
        public ProcessDisplayTemplate(string id) : base(id)
        {

        }

        public string Icon
        {
            get => _icon;
            set
            {
                // Ordinal comparison: a change in letter case alone counts as a change, while null
                // replacing null does not.
                if (string.Equals(_icon, value, StringComparison.Ordinal))
                {
                    return;
                }

                _icon = value;
                RaisePropertyChanged(nameof(Icon));
            }
        }

        public bool CustomPositioning
        {
            get => _customPositioning;
            set
            {
                // Plain bool comparison; assigning the same flag again raises nothing.
                if (_customPositioning == value)
                {
                    return;
                }

                _customPositioning = value;
                RaisePropertyChanged(nameof(CustomPositioning));
            }
        }

        public bool PlanViewerPreview
        {
            get => _planViewerPreview;
            set
            {
                if (_planViewerPreview == value)
                {
                    return;
                }

                _planViewerPreview = value;
                RaisePropertyChanged(nameof(PlanViewerPreview));
            }
        }

        public IProcessHeaderDisplayFieldTemplate LabelHeaderFieldTemplate
        {
            get => _labelHeaderFieldTemplate;
            set
            {
                // Static object.Equals: null to null is unchanged, otherwise the template's own
                // Equals decides; without an override only the same instance counts as unchanged.
                if (Equals(_labelHeaderFieldTemplate, value))
                {
                    return;
                }

                _labelHeaderFieldTemplate = value;
                RaisePropertyChanged(nameof(LabelHeaderFieldTemplate));
            }
        }

        /// <summary>
        /// Same change rule as the label template: object.Equals decides whether a notification is
        /// raised.
        /// </summary>
        public IProcessHeaderDisplayFieldTemplate ThumbnailHeaderFieldTemplate
        {
            get => _thumbnailHeaderFieldTemplate;
            set
            {
                if (Equals(_thumbnailHeaderFieldTemplate, value))
                {
                    return;
                }

                _thumbnailHeaderFieldTemplate = value;
                RaisePropertyChanged(nameof(ThumbnailHeaderFieldTemplate));
            }
        }

        /// <summary>
        /// Same change rule as the label template: object.Equals decides whether a notification is
        /// raised.
        /// </summary>
        public IProcessHeaderDisplayFieldTemplate TitleHeaderFieldTemplate
        {
            get => _titleHeaderFieldTemplate;
            set
            {
                if (Equals(_titleHeaderFieldTemplate, value))
                {
                    return;
                }

                _titleHeaderFieldTemplate = value;
                RaisePropertyChanged(nameof(TitleHeaderFieldTemplate));
            }
        }

        /// <summary>
        /// Same change rule as the label template: object.Equals decides whether a notification is
        /// raised.
        /// </summary>
        public IProcessHeaderDisplayFieldTemplate SubtitleHeaderFieldTemplate
        {
            get => _subtitleHeaderFieldTemplate;
            set
            {
                if (Equals(_subtitleHeaderFieldTemplate, value))
                {
                    return;
                }

                _subtitleHeaderFieldTemplate = value;
                RaisePropertyChanged(nameof(SubtitleHeaderFieldTemplate));
            }
        }

        /// <summary>
        /// Id is not copied. The argument is dereferenced directly, so it must not be null.
        /// Notifications fire in assignment order, one per property that changed.
        /// </summary>
        public void UpdateFrom(IProcessDisplayTemplate entity)
        {
            Icon = entity.Icon;
            CustomPositioning = entity.CustomPositioning;
            PlanViewerPreview = entity.PlanViewerPreview;
            LabelHeaderFieldTemplate = entity.LabelHeaderFieldTemplate;
            ThumbnailHeaderFieldTemplate = entity.ThumbnailHeaderFieldTemplate;
            TitleHeaderFieldTemplate = entity.TitleHeaderFieldTemplate;
            SubtitleHeaderFieldTemplate = entity.SubtitleHeaderFieldTemplate;
        }
    }
}
