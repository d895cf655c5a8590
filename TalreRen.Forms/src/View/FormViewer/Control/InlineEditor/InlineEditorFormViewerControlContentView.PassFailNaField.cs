/*
 * Builds the item template for an inline pass/fail/N-A field and finds the style resources it
 * needs. Each templated item gets a checkbox whose value, enabled state, tap command and caption
 * are bound to the item's view model, wrapped in a styled content view. Resource keys are looked
 * up on this view first, then application-wide.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;

namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
    /// <summary>
    /// Interaction logic for InlineEditorFormViewerControlContentView.xaml
    /// </summary>
    public partial class InlineEditorFormViewerControlContentView : BaseContentView<InlineEditorFormViewerControlViewModel>, IFormViewerControlView
    {
        private DataTemplate CreatePassFailNaFieldTemplate()
        {
            // The factory runs for each templated item, so every field gets its own checkbox and
            // bindings; the bindings name no source and resolve against that item's binding
            // context.
            return new DataTemplate(() =>
            {
                var checkbox = new PassFailNACheckboxView
                {
                    VerticalOptions = LayoutOptions.Center,
                    Margin = (Thickness)FindInlineEditorResource("SmallMarginLeftRight")
                };

                checkbox.SetBinding(
                    PassFailNACheckboxView.ValueProperty,
                    new Binding(nameof(FormViewerInlinePassFailNaFieldViewModel.Value), converter: new PassFailNaConverter()));
                // When the field is not editable, the checkbox is disabled, so the user cannot
                // change its value.
                checkbox.SetBinding(
                    VisualElement.IsEnabledProperty,
                    new Binding(nameof(FormViewerInlinePassFailNaFieldViewModel.IsEditable)));
                // The tap command is attached through the touch effect's attached property, not
                // through a command on the checkbox itself.
                checkbox.SetBinding(
                    TouchEffect.CommandProperty,
                    new Binding(nameof(FormViewerInlinePassFailNaFieldViewModel.ChangeStateCommand)));

                // The caption joins the label and the mandatory marker with a space; for example,
                // label "Pressure" and a converter result of "*" give "Pressure *".
                var text = new MultiBinding { StringFormat = "{0} {1}" };
                text.Bindings.Add(new Binding("FieldLabel"));
                text.Bindings.Add(new Binding("IsMandatory", converter: (IValueConverter)FindInlineEditorResource("IsMandatoryConverter")));
                checkbox.SetBinding(BaseCheckboxView.TextProperty, text);

                var view = new BaseContentView<FormViewerInlinePassFailNaFieldViewModel>
                {
                    Style = (Style)FindInlineEditorResource("FieldContentView"),
                    Content = checkbox
                };

                return view;
            });
        }

        /// <summary>
        /// Local resources win over application resources with the same key; a key found in neither
        /// place returns null.
        /// </summary>
        private object FindInlineEditorResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }
    }
}
