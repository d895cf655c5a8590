/*
 * Builds the list cell that shows one pass/fail/NA field in the aggregated history page. Each cell
 * is a checkbox view bound to the row's Label and ValueState. When ValueState.IsNewChange is true,
 * the checkbox border, the label text colour and the label background switch to highlight
 * resources. Every resource is looked up by key, first on the page and then on the application.
 */
using global::TalreRen.Forms.Converters;
using global::TalreRen.Toolkit.XF.Controls;
using global::Xamarin.CommunityToolkit.Converters;
using global::Xamarin.Forms;

namespace TalreRen.Forms.View.Issue.History
{
    public partial class IssueAggregatedHistoryContentPage : TalreRen.Forms.View.Base.BaseContentPage<Presentation.ViewModel.Issue.History.IssueAggregatedHistoryViewModel>
    {
        /// <summary>
        /// The getter builds a new DataTemplate on every read, and the template calls the factory
        /// once per cell, so no two rows share a view, style or converter.
        /// </summary>
        private DataTemplate PassFailNaValueFieldTemplate => new DataTemplate(CreatePassFailNaValueFieldCell);

        private ViewCell CreatePassFailNaValueFieldCell()
        {
            var checkbox = new PassFailNACheckboxView
            {
                Style = (Style)LookupResource("FieldCheckboxViewStyle")
            };
            checkbox.SetBinding(BaseCheckboxView.TextProperty, new Binding("Label"));
            checkbox.SetBinding(PassFailNACheckboxView.ValueProperty,
                new Binding("ValueState.Value", converter: new PassFailNaConverter()));
            checkbox.SetBinding(BaseCheckboxView.CheckboxBorderColorProperty,
                new Binding("ValueState.IsNewChange", converter: new BoolToObjectConverter
                {
                    TrueObject = LookupResource("HistoryNewFieldValueTextColor"),
                    FalseObject = LookupResource("CheckboxBorderColor")
                }));

            // This is a fresh per-cell Style derived from CheckboxLabelStyle, so the added setters
            // never change the shared resource.
            var labelStyle = new Style(typeof(Label))
            {
                BasedOn = (Style)LookupResource("CheckboxLabelStyle")
            };
            labelStyle.Setters.Add(new Setter
            {
                Property = global::Xamarin.Forms.View.HorizontalOptionsProperty,
                Value = LayoutOptions.Start
            });
            // A Binding used as a setter value is applied as a binding, so the label colour
            // follows each row's IsNewChange instead of staying fixed.
            labelStyle.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = new Binding("ValueState.IsNewChange", converter: new BoolToObjectConverter
                {
                    TrueObject = LookupResource("HistoryNewFieldValueTextColor"),
                    FalseObject = LookupResource("MDOnSurfaceColor")
                })
            });
            labelStyle.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = new Binding("ValueState.IsNewChange", converter: new BoolToObjectConverter
                {
                    TrueObject = LookupResource("HistoryNewFieldValueHightlightColor"),
                    FalseObject = Color.Transparent
                })
            });
            checkbox.SetValue(BaseCheckboxView.LabelStyleProperty, labelStyle);

            return new ViewCell { View = checkbox };
        }

        private object LookupResource(string key)
        {
            // Page resources are checked first, so a page-level key overrides an application-level
            // key with the same name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // A missing key yields null, and the Style casts above then leave that style unset.
            return null;
        }
    }
}
