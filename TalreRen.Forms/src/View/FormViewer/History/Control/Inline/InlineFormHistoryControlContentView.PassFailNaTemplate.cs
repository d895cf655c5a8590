/*
 * Builds the data template for history rows of pass / fail / n.a. fields: each row is a checkbox
 * view inside a styled content view, bound to the item's Value, FieldLabel and IsNewChange.
 * IsNewChange switches the label's text colour and background and the checkbox border between
 * highlight resources and the normal ones. Resource keys are looked up in this view first, then in
 * the application, when each row is created.
 */
using System.Collections.Generic;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Presentation.ViewModel.FormViewer.History.Control.Inline;

namespace TalreRen.Forms.View.FormViewer.History.Control.Inline {
    public partial class InlineFormHistoryControlContentView : BaseContentView<InlineFormHistoryControlViewModel>, IFormHistoryControlView {

        // Template for a history entry of a pass / fail / n.a. field (IPassFailNaValueFormFieldHistoryViewModel).
        private DataTemplate CreatePassFailNaFieldTemplate() {
            // The factory runs for every row created, so each row gets its own Style, converters
            // and views.
            return new DataTemplate(() => {
                // Built on the shared checkbox label style, so only the alignment and the colour
                // setters below are added on top of it.
                var labelStyle = new Style(typeof(Label)) {
                    BasedOn = (Style)FindTemplateResource("CheckboxLabelStyle")
                };
                labelStyle.Setters.Add(new Setter {
                    Property = Label.HorizontalOptionsProperty,
                    Value = LayoutOptions.Start
                });
                labelStyle.Setters.Add(new Setter {
                    Property = Label.TextColorProperty,
                    Value = new Binding("IsNewChange", converter: new BoolToObjectConverter {
                        TrueObject = FindTemplateResource("HistoryNewFieldValueTextColor"),
                        FalseObject = FindTemplateResource("MDOnSurfaceColor")
                    })
                });
                labelStyle.Setters.Add(new Setter {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = new Binding("IsNewChange", converter: new BoolToObjectConverter {
                        TrueObject = FindTemplateResource("HistoryNewFieldValueHightlightColor"),
                        FalseObject = Color.Transparent
                    })
                });

                var checkboxView = new PassFailNACheckboxView {
                    VerticalOptions = LayoutOptions.Center,
                    Margin = (Thickness)FindTemplateResource("SmallMarginLeftRight")
                };
                // The stored Value goes through PassFailNaConverter before it reaches the
                // checkbox's ValueProperty.
                checkboxView.SetBinding(PassFailNACheckboxView.ValueProperty, new Binding("Value", converter: new PassFailNaConverter()));
                checkboxView.SetBinding(BaseCheckboxView.TextProperty, new Binding("FieldLabel"));
                checkboxView.SetBinding(BaseCheckboxView.CheckboxBorderColorProperty, new Binding("IsNewChange", converter: new BoolToObjectConverter {
                    TrueObject = FindTemplateResource("HistoryNewFieldValueTextColor"),
                    FalseObject = FindTemplateResource("CheckboxBorderColor")
                }));
                checkboxView.SetValue(BaseCheckboxView.LabelStyleProperty, labelStyle);

                var contentView = new ContentView {
                    Style = (Style)FindTemplateResource("FieldContentView"),
                    Content = checkboxView
                };
                return contentView;
            });
        }

        /// <summary>
        /// A key found in both dictionaries returns this view's value, so local resources win over
        /// application-wide ones.
        /// </summary>
        private object FindTemplateResource(string key) {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // A null dictionary is skipped rather than failing.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // An unknown key makes the row's creation fail instead of silently returning null.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
