/*
 * Builds the data template for subcategory link type rows on this page. Each row is a styled
 * container that shows an icon, a title and a count badge. Tapping a row runs the page view
 * model's show-link-type command with that row's item as the parameter.
 */
using System.Reactive.Disposables;
using Presentation.ViewModel.LinkField.ViewEdit;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.LinkField.ViewEdit
{
    public partial class ViewEditAllTypeLinkContentPage : BaseWithBannerContentPage<ViewEditAllTypeLinkViewModel>
    {
        private const string SubItemContainerStyleKey = "ExpandableCollectionSubItemContainerView";

        private DataTemplate CreateSubcategoryLinkTypeItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var container = new BaseContentView<SubcategoryLinkTypeViewModel>();

                object style;
                // The page's own resources take precedence. Application resources are checked only
                // on a miss and when an application exists. If neither has the key, style stays
                // null and the cast assigns a null Style.
                if (!Resources.TryGetValue(SubItemContainerStyleKey, out style) && Application.Current != null)
                {
                    Application.Current.Resources.TryGetValue(SubItemContainerStyleKey, out style);
                }
                container.Style = style as Style;

                var tapGesture = new TapGestureRecognizer();
                // Binding to the page rather than the row reaches the page's view model, while "."
                // passes the row's own binding context as the parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ViewModel.ShowLinkTypeCommand", source: this));
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                container.GestureRecognizers.Add(tapGesture);

                // The converter comes from its markup-extension ProvideValue with no service
                // provider, once per created row.
                var iconConverter = ((IMarkupExtension<IValueConverter>)new IFontBasedIconToFontIconConverter()).ProvideValue(null);

                var label = new LabelWithIconAndBadge();
                label.SetBinding(LabelWithIconAndBadge.IconProperty, new Binding("Icon", converter: iconConverter));
                label.SetBinding(LabelWithIconAndBadge.TextProperty, new Binding("Title"));
                label.SetValue(LabelWithIconAndBadge.HideIconIfNullProperty, true);
                label.SetBinding(LabelWithIconAndBadge.BadgeTextProperty, new Binding("Count"));

                container.Content = label;
                return container;
            });
        }
	}
}
