/*
 * Builds the list cell that shows one checkbox field in the aggregated issue history, bound to the
 * cell's Label and IsCheckedState. When IsCheckedState.IsNewChange is true, the checkbox border,
 * the label text colour and the label background switch to history highlight colours. Otherwise
 * they fall back to the normal checkbox and surface colours. FindStaticResource supplies every
 * colour and style: it checks the page's resources first, then the application's.
 */
using Autofac;

using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Presentation.ViewModel.Issue.History;

using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;

namespace TalreRen.Forms.View.Issue.History
{
    public partial class IssueAggregatedHistoryContentPage : BaseContentPage<IssueAggregatedHistoryViewModel>
    {
        /// <summary>
        /// Binding paths are relative to each cell's binding context, so the item must expose Label
        /// and IsCheckedState with Value and IsNewChange.
        /// </summary>
        private ViewCell CreateCheckboxValueFieldCell()
        {
            var checkboxView = new CheckboxView
            {
                Style = (Style)FindStaticResource("FieldCheckboxViewStyle"),
            };
            checkboxView.SetBinding(BaseCheckboxView.TextProperty, new Binding("Label"));
            checkboxView.SetBinding(CheckboxView.IsCheckedProperty, new Binding("IsCheckedState.Value"));

            var borderColorConverter = new BoolToObjectConverter
            {
                TrueObject = FindStaticResource("HistoryNewFieldValueTextColor"),
                FalseObject = FindStaticResource("CheckboxBorderColor"),
            };
            // A new change gets the highlight colour on the border; an unchanged one keeps the
            // regular checkbox border.
            checkboxView.SetBinding(BaseCheckboxView.CheckboxBorderColorProperty, new Binding("IsCheckedState.IsNewChange", converter: borderColorConverter));

            // A fresh Style based on the shared label style takes the per-cell bindings, leaving
            // CheckboxLabelStyle itself unchanged.
            var labelStyle = new Style(typeof(Label))
            {
                BasedOn = (Style)FindStaticResource("CheckboxLabelStyle"),
            };
            labelStyle.Setters.Add(new Setter
            {
                Property = global::Xamarin.Forms.View.HorizontalOptionsProperty,
                Value = LayoutOptions.Start,
            });

            var textColorConverter = new BoolToObjectConverter
            {
                TrueObject = FindStaticResource("HistoryNewFieldValueTextColor"),
                FalseObject = FindStaticResource("MDOnSurfaceColor"),
            };
            // The setter's value is a Binding, so the text colour follows IsNewChange on the
            // label's context.
            labelStyle.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = new Binding("IsCheckedState.IsNewChange", converter: textColorConverter),
            });

            // Transparent leaves unchanged values without any background highlight.
            var backgroundColorConverter = new BoolToObjectConverter
            {
                TrueObject = FindStaticResource("HistoryNewFieldValueHightlightColor"),
                FalseObject = Color.Transparent,
            };
            labelStyle.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = new Binding("IsCheckedState.IsNewChange", converter: backgroundColorConverter),
            });

            // The label lives inside CheckboxView, so its style is passed in through
            // LabelStyleProperty.
            checkboxView.SetValue(BaseCheckboxView.LabelStyleProperty, labelStyle);

            return new ViewCell
            {
                View = checkboxView,
            };
        }

        /// <summary>
        /// A key defined on both the page and the application resolves to the page's value.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            // Returns null when there is no current Application.
            return Application.Current?.Resources.Get(key);
        }
    }
}
