using Business.Contract.Model;
using Business.Contract.Model.Category;
using Presentation.Contract.Icon;

namespace Presentation.ViewModel.Item.Profile
{
    /// <summary>
    ///     Describe the information related to an Item Profile.
    /// </summary>
    public interface IItemProfile
    {
        /// <summary>
        /// Distinguishes the kind of item this profile creates, such as an issue or a process.
        /// </summary>
        ItemType ItemType { get; }
        ISubcategory Subcategory { get; }

        /// <summary>
        /// Icon and title come from the item template, while ItemProfileTitle names this profile
        /// itself.
        /// </summary>
        IFontBasedIcon ItemTemplateIcon { get; }
        /// <summary>
        /// When true, items from this profile can be placed at a custom position on the drawing.
        /// </summary>
        bool CustomPositioning { get; }
        string ItemTemplateTitle { get; }
        string ItemProfileTitle { get; }
    }
}
