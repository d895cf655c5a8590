/*
 * Declares the bindable properties of the non-generic partial base page. These are the enumerable
 * of search results, the data templates for result rows and for the selected item, and the
 * commands for selecting all, deselecting all and linking a new item. Each property is created
 * with only a name, a type and an owner, so each has a null default, the default one-way binding
 * mode and no change callback.
 */
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace TalreRen.Forms.View.LinkField.Add
{
    public partial class BaseLinkExistingItemBackdropContentPage
    {
        #region BindableProperty

        /// <summary>
        /// Typed as the non-generic IEnumerable, so any collection of result items can be bound.
        /// </summary>
        public static readonly BindableProperty ResultSourceProperty = BindableProperty.Create(
                                                                           nameof(ResultSource),
                                                                           typeof(IEnumerable),
                                                                           typeof(BaseLinkExistingItemBackdropContentPage));

        /// <summary>
        /// Template used to render each item of ResultSource.
        /// </summary>
        public static readonly BindableProperty ResultDataTemplateProperty =
            BindableProperty.Create(nameof(ResultDataTemplate),
                                    typeof(DataTemplate),
                                    typeof(
                                        BaseLinkExistingItemBackdropContentPage
                                    ));

        /// <summary>
        /// Template used to render the currently selected item, separate from the result rows.
        /// </summary>
        public static readonly BindableProperty SelectedItemDataTemplateProperty =
            BindableProperty.Create(nameof(SelectedItemDataTemplate),
                                    typeof(DataTemplate),
                                    typeof(
                                        BaseLinkExistingItemBackdropContentPage
                                    ));

        /// <summary>
        /// The three command properties accept any ICommand, and a null value is allowed by the
        /// default.
        /// </summary>
        public static readonly BindableProperty SelectAllItemCommandProperty =
            BindableProperty.Create(nameof(SelectAllItemCommand),
                                    typeof(ICommand),
                                    typeof(
                                        BaseLinkExistingItemBackdropContentPage
                                    ));

        public static readonly BindableProperty DeselectAllItemCommandProperty =
            BindableProperty.Create(nameof(DeselectAllItemCommand),
                                    typeof(ICommand),
                                    typeof(
                                        BaseLinkExistingItemBackdropContentPage
                                    ));

        public static readonly BindableProperty LinkNewItemCommandProperty =
            BindableProperty.Create(nameof(LinkNewItemCommand),
                                    typeof(ICommand),
                                    typeof(
                                        BaseLinkExistingItemBackdropContentPage
                                    ));

        #endregion
    }
}
