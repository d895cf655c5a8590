/*
 * Builds the row template for a date-time field in the inline auto-fill editor: a header with the
 * label and a mandatory asterisk, a value entry, and a view that hosts the field's behavior. Each
 * control binds by property name to the row's binding context.
 */
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InlineFormAutoFillEditorControlContentView :BaseContentView<InlineFormAutoFillEditorControlViewModel>
    {
        /// <summary>
        /// The factory delegate runs once per rendered row, so each row gets its own controls.
        /// </summary>
        internal static DataTemplate CreateDateTimeFieldTemplate()
        {
            return new DataTemplate(() =>
            {
                var fieldLabel = new Label();
                fieldLabel.SetBinding(Label.TextProperty, nameof(FormAutoFillDateTimeFieldViewModel.FieldLabel));

                var mandatoryIndicator = new Label { Text = "*" };
                mandatoryIndicator.SetBinding(VisualElement.IsVisibleProperty, nameof(FormAutoFillDateTimeFieldViewModel.IsMandatory));

                var valueEntry = new Entry();
                // Two-way, so text typed into the entry is written back to Value.
                valueEntry.SetBinding(Entry.TextProperty, nameof(FormAutoFillDateTimeFieldViewModel.Value), BindingMode.TwoWay);
                valueEntry.SetBinding(VisualElement.IsEnabledProperty, nameof(FormAutoFillDateTimeFieldViewModel.IsEditable));

                var behaviorView = new ContentView();
                // Content placed inside this view resolves its bindings against Behavior instead
                // of the field.
                behaviorView.SetBinding(BindableObject.BindingContextProperty, nameof(FormAutoFillDateTimeFieldViewModel.Behavior));

                var header = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { fieldLabel, mandatoryIndicator }
                };

                return new StackLayout
                {
                    Children = { header, valueEntry, behaviorView }
                };
            });
        }
    }
}
