/*
 * Describes one page of a form template: its page number, width and height, paper width and
 * height, an image resource, and created and received timestamps. It derives from BaseEntity
 * rather than BaseSynchronizableEntity, so it stores its own CreatedDate and ReceivedDate. Every
 * setter stores the value and raises a change notice only when it differs from the current one.
 * UpdateFrom copies all eight values from another page template through those setters, so
 * unchanged values stay silent. The printable summary shows only the page number, so a page change
 * also notifies PropertiesToPrint.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Form;
using Business.Contract.Model.Resource;

namespace Business.Model.Entity.Form
{
    internal class FormPageTemplate : BaseEntity, IFormPageTemplate, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IFormPageTemplate>
    {
        private DateTimeOffset createdDate;

        private DateTimeOffset receivedDate;

        private int height;

        private int page;

        private int paperHeight;

        private int paperWidth;

        private int width;

        private IResource formPageTemplateImageResource;

        public FormPageTemplate(string id)
            : base(id)
        {

        }

        #region General Properties

        public DateTimeOffset CreatedDate
        {
            get
            {
                return createdDate;
            }

            set
            {
                // DateTimeOffset equality compares instants: 12:00 +00:00 and 13:00 +01:00 are
                // equal, so an offset-only change is neither stored nor announced.
                if (DateTimeOffset.Equals(createdDate, value))
                {
                    return;
                }

                createdDate = value;
                RaisePropertyChanged(nameof(CreatedDate));
            }
        }

        public DateTimeOffset ReceivedDate
        {
            get
            {
                return receivedDate;
            }

            set
            {
                if (DateTimeOffset.Equals(receivedDate, value))
                {
                    return;
                }

                receivedDate = value;
                RaisePropertyChanged(nameof(ReceivedDate));
            }
        }

        public int Height
        {
            get
            {
                return height;
            }

            set
            {
                if (height == value)
                {
                    return;
                }

                height = value;
                RaisePropertyChanged(nameof(Height));
            }
        }

        public int Page
        {
            get
            {
                return page;
            }

            set
            {
                if (page == value)
                {
                    return;
                }

                page = value;
                // The printed summary contains Page, so its listeners are told before those of
                // Page itself.
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged(nameof(Page));
            }
        }

        public int PaperHeight
        {
            get
            {
                return paperHeight;
            }

            set
            {
                if (paperHeight == value)
                {
                    return;
                }

                paperHeight = value;
                RaisePropertyChanged(nameof(PaperHeight));
            }
        }

        public int PaperWidth
        {
            get
            {
                return paperWidth;
            }

            set
            {
                if (paperWidth == value)
                {
                    return;
                }

                paperWidth = value;
                RaisePropertyChanged(nameof(PaperWidth));
            }
        }

        public int Width
        {
            get
            {
                return width;
            }

            set
            {
                if (width == value)
                {
                    return;
                }

                width = value;
                RaisePropertyChanged(nameof(Width));
            }
        }

        public IResource FormPageTemplateImageResource
        {
            get
            {
                return formPageTemplateImageResource;
            }

            set
            {
                if (Equals(formPageTemplateImageResource, value))
                {
                    return;
                }

                formPageTemplateImageResource = value;
                RaisePropertyChanged(nameof(FormPageTemplateImageResource));
            }
        }

        #endregion

        #region Navigation Properties



        #endregion

        #region Mapping

        /// <summary>
        /// Width, Height, PaperWidth and PaperHeight are copied as-is with no range check; zero or
        /// negative values are stored like any other.
        /// </summary>
        public void UpdateFrom(IFormPageTemplate entity)
        {
            CreatedDate = entity.CreatedDate;
            ReceivedDate = entity.ReceivedDate;
            Height = entity.Height;
            Page = entity.Page;
            PaperHeight = entity.PaperHeight;
            PaperWidth = entity.PaperWidth;
            Width = entity.Width;
            FormPageTemplateImageResource = entity.FormPageTemplateImageResource;
        }

        #endregion

        /// <summary>
        /// Yields one pair, for example (Page, "3") for page 3.
        /// </summary>
        protected override IEnumerable<(string key, string value)> PropertiesToPrint => new[] { (nameof(Page), Page.ToString()) };


    }
}
