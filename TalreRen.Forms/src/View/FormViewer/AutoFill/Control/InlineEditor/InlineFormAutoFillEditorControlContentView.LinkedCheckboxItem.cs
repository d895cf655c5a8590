/*
 * Builds a data template that renders each linked checkbox item as a vertically centered checkbox,
 * with its text bound to the item's Label and its checked state bound to IsChecked.
 */
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
    public partial class InlineFormAutoFillEditorControlContentView :
        BaseContentView<InlineFormAutoFillEditorControlViewModel>
    {
        private static DataTemplate CreateLinkedCheckboxItemTemplate()
        {
            // The factory runs for each rendered item, so every item gets its own checkbox
            // instance.
            return new DataTemplate(() =>
            {
                var checkBoxView = new Toolkit.XF.Controls.CheckboxView()
                {
                    VerticalOptions = LayoutOptions.Center
                };
                // Binding paths resolve against each item's binding context, not the view model.
                checkBoxView.SetBinding(
                    Toolkit.XF.Controls.BaseCheckboxView.TextProperty,
                    new Binding("Label"));
                checkBoxView.SetBinding(
                    Toolkit.XF.Controls.CheckboxView.IsCheckedProperty,
                    new Binding("IsChecked"));
                return checkBoxView;
            });
        }
    }
}
