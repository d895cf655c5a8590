/*
 * Saves and restores the seven color properties of a material text input control as one value.
 * SnapshotColors copies them into a MaterialTextInputControlColors struct and RestoreColors writes
 * the same seven back, so a caller can change colors and later put them back as they were.
 */
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Extensions.Views
{
    public static class MaterialTextInputControlExtensions
    {
        /// <summary>
        /// Plain value holder; a default instance holds default(Color) in every field, so restoring
        /// one that was never filled by SnapshotColors overwrites all seven colors with that value.
        /// </summary>
        public struct MaterialTextInputControlColors
        {
            public Color TextColor { get; set; }

            public Color PlaceholderColor { get; set; }

            public Color FloatingLabelTextColor { get; set; }

            public Color AssistiveTextColor { get; set; }

            public Color BackgroundColor { get; set; }

            public Color StrokeColor { get; set; }

            public Color FocusedStrokeColor { get; set; }
        }

        public static MaterialTextInputControlColors SnapshotColors(this IMaterialTextInputControl materialTextInputControl)
        {
            // Color is a struct, so the snapshot keeps the values themselves, and later changes on
            // the control do not alter it.
            return new()
            {
                TextColor = materialTextInputControl.TextColor,
                PlaceholderColor = materialTextInputControl.PlaceholderColor,
                AssistiveTextColor = materialTextInputControl.AssistiveTextColor,
                BackgroundColor = materialTextInputControl.BackgroundColor,
                StrokeColor = materialTextInputControl.StrokeColor,
                FocusedStrokeColor = materialTextInputControl.FocusedStrokeColor,
                FloatingLabelTextColor = materialTextInputControl.FloatingLabelTextColor,
            };
        }

        /// <summary>
        /// Returns the same control so further calls can be chained after the restore.
        /// </summary>
        public static IMaterialTextInputControl RestoreColors(this IMaterialTextInputControl materialTextInputControl, MaterialTextInputControlColors colors)
        {
            materialTextInputControl.TextColor = colors.TextColor;
            materialTextInputControl.PlaceholderColor = colors.PlaceholderColor;
            materialTextInputControl.AssistiveTextColor = colors.AssistiveTextColor;
            materialTextInputControl.BackgroundColor = colors.BackgroundColor;
            materialTextInputControl.StrokeColor = colors.StrokeColor;
            materialTextInputControl.FocusedStrokeColor = colors.FocusedStrokeColor;
            materialTextInputControl.FloatingLabelTextColor = colors.FloatingLabelTextColor;
            return materialTextInputControl;
        }
    }
}
