/*
 * Builds the picker's row template: each row shows a field's title and converted icon from its
 * IssueFieldTemplateViewModel, sized by a row height looked up first in the page's resources, then
 * the application's.
 */
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Issue;
using ReactiveUI;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.UnifiedSearch.FieldData.Issue
{
    public partial class IssueFieldTemplatePickerPopupPage : BasePopupPage<IssueFieldTemplatePickerViewModel>
    {
        private DataTemplate CreateFieldTemplate()
        {
            // The factory runs once per created row, so each row gets its own label, converter and
            // height lookup.
            return new DataTemplate(() =>
            {
                var label = new LabelWithIcon
                {
                    VerticalOptions = LayoutOptions.Center
                };
                label.SetBinding(LabelWithIcon.TextProperty, nameof(IssueFieldTemplateViewModel.FieldTitle));

                IMarkupExtension<IValueConverter> iconConverter = new IFontBasedIconToFontIconConverter();
                // ProvideValue is called with a null service provider to get the converter outside
                // XAML.
                label.SetBinding(LabelWithIcon.IconProperty, nameof(IssueFieldTemplateViewModel.FieldIcon), converter: iconConverter.ProvideValue(null));

                var view = new BaseContentView<IssueFieldTemplateViewModel>
                {
                    HeightRequest = GetPickerOptionRowHeight(),
                    Content = label
                };
                return view;
            });
        }

        private double GetPickerOptionRowHeight()
        {
            if (Resources != null && Resources.TryGetValue("PickerOptionRowHeight", out var value))
            {
                // The stored value must be a double; any other type makes this cast throw.
                return (double)value;
            }

            return (double)Application.Current.Resources.Get("PickerOptionRowHeight");
        }
    }
}
