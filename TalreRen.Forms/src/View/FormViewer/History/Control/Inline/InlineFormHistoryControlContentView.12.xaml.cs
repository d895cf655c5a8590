/*
 * Builds the item template for text-value field history entries. Each item shows the field label
 * above the text, and a tap on the item runs the entry's ActionCommand. All three bindings are
 * resolved by property name against the item's binding context.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Presentation.UI.Generic.FormViewer.History.Control.Inline;
using Presentation.ViewModel.FormViewer.History.Control.Inline;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.History.Control.Inline
{
    public partial class InlineFormHistoryControlContentView : BaseContentView<InlineFormHistoryControlViewModel>, IFormHistoryControlView
    {
        private static DataTemplate CreateTextValueFieldHistoryTemplate()
        {
            return new DataTemplate(() =>
            {
                var fieldLabel = new Label();
                // Bindings use nameof, so renaming the view model property keeps the path in sync.
                fieldLabel.SetBinding(Label.TextProperty, nameof(ITextValueFormFieldHistoryViewModel.FieldLabel));

                var text = new Label();
                text.SetBinding(Label.TextProperty, nameof(ITextValueFormFieldHistoryViewModel.Text));

                var tapGesture = new TapGestureRecognizer();
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ITextValueFormFieldHistoryViewModel.ActionCommand));

                // The tap recognizer sits on the whole stack, so tapping either label runs the
                // command.
                var layout = new StackLayout { Children = { fieldLabel, text } };
                layout.GestureRecognizers.Add(tapGesture);
                return layout;
            });
        }
    }
}
