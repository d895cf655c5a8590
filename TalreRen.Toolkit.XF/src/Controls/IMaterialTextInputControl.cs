using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls
{
    /// <summary>
    /// Text input with a material look whose text, assistive text and colours can be read and set.
    /// </summary>
    public interface IMaterialTextInputControl
    {
        string Text { get; set; }

        string AssistiveText { get; set; }

        Color TextColor { get; set; }

        Color PlaceholderColor { get; set; }

        Color AssistiveTextColor { get; set; }

        Color BackgroundColor { get; set; }

        Color StrokeColor { get; set; }

        Color FocusedStrokeColor { get; set; }

        Color FloatingLabelTextColor { get; set; }
    }
}
