/*
 * Builds the list item template for document link types on this page. Each item shows a styled
 * container with a label giving an icon, a title and a count badge, and tapping the item runs the
 * page view model's show command with that item.
 */
using Xamarin.Forms;
using Presentation.ViewModel.LinkField.ViewEdit;

using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;

namespace TalreRen.Forms.View.LinkField.ViewEdit
{
    public partial class ViewEditAllTypeLinkContentPage : BaseWithBannerContentPage<ViewEditAllTypeLinkViewModel>
    {
        private DataTemplate CreateDocumentLinkTypeTemplate()
        {
            // The factory runs once per item, so each item gets its own container, gesture and
            // label.
            return new DataTemplate(() =>
            {
                var container = new BaseContentView<DocumentLinkTypeViewModel>();
                container.Style = FindStyle("ExpandableCollectionItemContainerView");

                var tapGesture = new TapGestureRecognizer();
                // The source is the page, not the item, because the command lives on the page's
                // view model.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ViewModel.ShowLinkTypeCommand", source: this));
                // The "." path passes the item's own binding context as the command parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                container.GestureRecognizers.Add(tapGesture);

                var label = new LabelWithIconAndBadge();
                label.SetBinding(LabelWithIconAndBadge.IconProperty, new Binding("Icon", converter: new IFontBasedIconToFontIconConverter()));
                label.SetBinding(LabelWithIconAndBadge.TextProperty, new Binding("Title"));
                label.SetBinding(LabelWithIconAndBadge.BadgeTextProperty, new Binding("Count"));

                container.Content = label;
                return container;
            });
        }
    }
}
