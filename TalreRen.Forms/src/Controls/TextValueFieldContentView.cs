using Xamarin.Forms;

namespace TalreRen.Forms.Controls {
    /// <summary>
    /// A text-valued history field as a view: its text, taken from the field's TextState.
    /// </summary>
    public class TextValueFieldContentView : ContentView {
        public TextValueFieldContentView() {
            var text = new Label();
            text.SetBinding(Label.TextProperty, "TextState.Value");
            Content = text;
        }
    }
}
