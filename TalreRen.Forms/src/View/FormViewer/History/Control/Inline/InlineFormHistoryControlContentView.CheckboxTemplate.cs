/*
 * Builds the item template that shows one checkbox-valued form field in the inline form history.
 * Each item becomes a CheckboxView bound to a checkbox field history view model. The item's
 * IsNewChange flag switches the checkbox border, label text color and label background between
 * highlight colors and normal colors through BoolToObjectConverter instances. FindResource looks
 * up those colors by key, first in this view's resources and then in the application's.
 */
using Presentation.ViewModel.FormViewer.History.Control.Inline;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.Markup;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.History.Control.Inline
{
    public partial class InlineFormHistoryControlContentView
    : BaseContentView<InlineFormHistoryControlViewModel>, IFormHistoryControlView
    {
        private DataTemplate CreateCheckboxValueFieldTemplate()
        {
            // Passing the factory method means it runs once per created item, so each item gets
            // its own checkbox, converters and label style.
            return new DataTemplate(CreateCheckboxValueFieldView);
        }

        private object CreateCheckboxValueFieldView()
        {
            var checkbox = new CheckboxView
            {
                VerticalOptions = LayoutOptions.Center
            };

            checkbox.SetBinding(BaseCheckboxView.TextProperty, nameof(ICheckboxValueFormFieldHistoryViewModel.FieldLabel));
            checkbox.SetBinding(CheckboxView.IsCheckedProperty, nameof(ICheckboxValueFormFieldHistoryViewModel.IsChecked));
            // TouchEffect.CommandProperty is an attached property, so a touch on this checkbox
            // invokes the item's ActionCommand.
            checkbox.SetBinding(TouchEffect.CommandProperty, nameof(ICheckboxValueFormFieldHistoryViewModel.ActionCommand));
            // When IsNewChange is true the border takes the history highlight color; when false it
            // takes the normal checkbox border color.
            checkbox.SetBinding(
                BaseCheckboxView.CheckboxBorderColorProperty,
                nameof(ICheckboxValueFormFieldHistoryViewModel.IsNewChange),
                converter: new BoolToObjectConverter
                {
                    TrueObject = FindResource("HistoryNewFieldValueTextColor"),
                    FalseObject = FindResource("CheckboxBorderColor")
                });

            // If the base resource is missing or is not a Style, the `as` cast leaves BasedOn null
            // and the style adds its setters to default label values.
            var labelStyle = new Style(typeof(Label))
            {
                BasedOn = FindResource("CheckboxLabelStyle") as Style
            };
            labelStyle.Setters.Add(new Setter
            {
                Property = Xamarin.Forms.View.HorizontalOptionsProperty,
                Value = LayoutOptions.Start
            });
            // The setter value is a Binding, so the label's color keeps following IsNewChange on
            // its binding context instead of being fixed when the style is built.
            labelStyle.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = new Binding(
                    nameof(ICheckboxValueFormFieldHistoryViewModel.IsNewChange),
                    converter: new BoolToObjectConverter
                    {
                        TrueObject = FindResource("HistoryNewFieldValueTextColor"),
                        FalseObject = FindResource("MDOnSurfaceColor")
                    })
            });
            labelStyle.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = new Binding(
                    nameof(ICheckboxValueFormFieldHistoryViewModel.IsNewChange),
                    converter: new BoolToObjectConverter
                    {
                        TrueObject = FindResource("HistoryNewFieldValueHightlightColor"),
                        FalseObject = Color.Transparent
                    })
            });

            checkbox.SetValue(BaseCheckboxView.LabelStyleProperty, labelStyle);

            return checkbox;
        }

        /// <summary>
        /// A key in this view's resources wins over the same key in the application's resources. If
        /// neither holds the key, the method returns null, and a converter fed that null yields
        /// null for that case.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;

            return null;
        }
    }
}
