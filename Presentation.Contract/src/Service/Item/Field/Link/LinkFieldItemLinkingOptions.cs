/*
 * Immutable options for linking items from a link field, made of an optional subcategory and an
 * optional link mode. The constructor is private, so values come from the static factories.
 */
using Business.Contract.Model.Category;

namespace Presentation.Contract.Service.Item.Field.Link
{
    public readonly struct LinkFieldItemLinkingOptions
    {
        private LinkFieldItemLinkingOptions(ISubcategory subcategory, LinkItemMode? linkItemMode)
        {
            Subcategory = subcategory;
            LinkItemMode = linkItemMode;
        }

        public ISubcategory Subcategory { get; }
        public LinkItemMode? LinkItemMode { get; }

        /// <summary>
        /// Default is From called with no arguments, so both values are null, the same as
        /// default(LinkFieldItemLinkingOptions).
        /// </summary>
        public static LinkFieldItemLinkingOptions Default() => From();

        public static LinkFieldItemLinkingOptions From(ISubcategory subcategory = null, LinkItemMode? linkItemMode = null) => new LinkFieldItemLinkingOptions(subcategory, linkItemMode);
    }
}
