/*
 * Builds the item templates for warning and checkbox fields on the issue detail page. Each
 * template creates fresh controls per item and styles them through a lookup that checks page
 * resources before application resources.
 */
using System.Reactive.Disposables;
using Presentation.ViewModel.Issue.Detail;
using Presentation.ViewModel.Issue.Detail.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Resources.FontIcon;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.Detail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IssueDetailContentPage : BaseWithBannerContentPage<IssueDetailViewModel>
    {
        private DataTemplate CreateWarningFieldTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new LabelWithIcon();
                label.Style = (Style)FindStaticResource("FieldLabelWithIconStyle");
                // The "." path binds to the item itself, so the warning item's value is what the
                // label displays as its text.
                label.SetBinding(LabelWithIcon.TextProperty, ".");
                // The warning icon is resolved each time the template creates a label.
                label.Icon = (FontIcon)((IMarkupExtension)new FontIconRegistryExtension { IconName = "Warning" }).ProvideValue(null);
                return label;
            });
        }

        private DataTemplate CreateCheckboxFieldTemplate()
        {
            return new DataTemplate(() =>
            {
                var checkbox = new CheckboxView();
                checkbox.Style = (Style)FindStaticResource("FieldCheckboxViewStyle");
                checkbox.SetBinding(BaseCheckboxView.TextProperty, nameof(IssueDetailCheckboxFieldViewModel.Label));
                checkbox.SetBinding(CheckboxView.IsCheckedProperty, nameof(IssueDetailCheckboxFieldViewModel.IsChecked));
                // The checkbox is wrapped in a view typed to the checkbox field view model, so the
                // item is used as its binding context.
                return new BaseContentView<IssueDetailCheckboxFieldViewModel>
                {
                    Content = checkbox
                };
            });
        }

        private object FindStaticResource(string key)
        {
            // Page resources are checked first, so a page-level style overrides an application
            // style with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            // With no match in either dictionary the caller casts null, which leaves the control
            // without that style.
            return null;
        }
    }
}
