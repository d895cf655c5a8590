/*
 * Builds the list cell templates for the aggregated issue history page and looks up styles by key,
 * first in the page's resources and then in the application's. One template shows an icon label
 * for each no-value field, and the other shows each aggregated item as plain text.
 */
using Presentation.ViewModel.Issue.History;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Issue.History
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class IssueAggregatedHistoryContentPage : BaseContentPage<IssueAggregatedHistoryViewModel>
    {
        private DataTemplate CreateNoValueFieldTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new LabelWithIcon
                {
                    Style = FindStyle("FieldLabelWithIconStyle")
                };
                // The Icon value from the binding context goes through the converter before it
                // reaches the label's IconProperty.
                label.SetBinding(LabelWithIcon.IconProperty,
                    new Binding(nameof(INoValueFieldViewModel.Icon), converter: new IFontBasedIconToFontIconConverter()));

                return new ViewCell
                {
                    View = label
                };
            });
        }

        private DataTemplate CreateAggregatedItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var cell = new TextCell();
                // The "." path binds to the whole bound item, so the cell shows the item's string
                // form.
                cell.SetBinding(TextCell.TextProperty, ".");
                return cell;
            });
        }

        private Style FindStyle(string key)
        {
            // A page-level entry wins, and a value that is not a Style returns null here instead
            // of falling back to the application.
            if (Resources != null && Resources.TryGetValue(key, out var pageValue))
            {
                return pageValue as Style;
            }

            // The null-conditional access yields null when Application.Current is not set, which
            // skips the application lookup.
            var appResources = Application.Current?.Resources;
            if (appResources != null && appResources.TryGetValue(key, out var appValue))
            {
                return appValue as Style;
            }

            // A key found in neither dictionary gives null, so the label keeps its default look.
            return null;
        }
    }
}
