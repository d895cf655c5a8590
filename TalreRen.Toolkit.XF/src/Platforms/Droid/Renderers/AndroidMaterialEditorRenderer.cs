/*
 * Renders a Xamarin.Forms MaterialEditor on Android as a Material TextInputLayout that wraps a
 * single text field. CreateNativeControl builds the layout and its inner field. OnElementChanged
 * then pushes every styled property onto them once, and OnElementPropertyChanged reapplies only
 * the update that matches the property that changed. Several updates read the inner field's
 * current focus or text, so a focus change re-runs the clear-button and stroke-width logic. Stroke
 * and placeholder colors are turned into Android color state lists through
 * ColorExtensions.ColorsToStateList.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Google.Android.Material.TextField;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Platforms.Droid.Extensions;
using TalreRen.Toolkit.XF.Platforms.Droid.Renderers;
using TalreRen.Toolkit.XF.Platforms.Droid.Views.EditText;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using ColorExtensions = TalreRen.Toolkit.XF.Platforms.Droid.Extensions.ColorExtensions;
using IViewWithUnmanagedOnFocusChangeListenerExtensions = TalreRen.Toolkit.XF.Platforms.Droid.Extensions.IViewWithUnmanagedOnFocusChangeListenerExtensions;
using Color = Xamarin.Forms.Color;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Renderers
{
    public class AndroidMaterialEditorRenderer : EditorRendererBase<TextInputLayout>
    {
        /// <summary>
        /// Used for all four box corners in SetBoxCornerRadii.
        /// </summary>
        private const float _cornerRadius = 16;
        /// <summary>
        /// SetPadding takes raw pixels, so these paddings do not scale with screen density.
        /// </summary>
        private const int _horizontalTextPadding = 20;
        private const int _verticalTextPadding = 26;

        /// <summary>
        /// Conditional preservation keeps this constructor from being removed by the linker
        /// whenever the renderer type itself is kept.
        /// </summary>
        [Preserve(Conditional = true)]
        public AndroidMaterialEditorRenderer(Context context)
            : base(context)
        {
        }

        /// <summary>
        /// Null when the element is an Editor but not a MaterialEditor.
        /// </summary>
        private MaterialEditor Editor
        {
            get { return Element as MaterialEditor; }
        }

        /// <summary>
        /// The base class reads and writes text through this property, so it points at the field
        /// inside the layout rather than at the layout itself.
        /// </summary>
        protected override global::Android.Widget.EditText EditText
        {
            get { return Control.EditText; }
        }

        protected override TextInputLayout CreateNativeControl()
        {
            // Prefers the activity so the new views pick up the activity's theme, and falls back
            // to the renderer's context when no activity is found.
            var context = Context.GetActivity() ?? Context;

            var inputLayout = new TextInputLayout(context);
            inputLayout.SetBoxCornerRadii(_cornerRadius, _cornerRadius, _cornerRadius, _cornerRadius);

            // Clearing the field's own background removes its default underline, so only the
            // layout's box outline or fill is drawn.
            var editText = new TextInputEditTextWithUnmanagedOnFocusChangeListener(context)
            {
                Background = null,
            };
            // The renderer itself is added as the field's focus listener, which is how focus
            // changes reach it.
            editText.AddOnFocusChangeListener(this);

            editText.SetPadding(_horizontalTextPadding, _verticalTextPadding,
                _horizontalTextPadding, _verticalTextPadding);
            // Full width and content height let the field span the layout and grow as lines are
            // added.
            var layoutParams = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);

            inputLayout.AddView(editText, layoutParams);

            return inputLayout;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Editor> e)
        {
            // Runs first so that Control exists before any update touches it.
            base.OnElementChanged(e);

            // A null new element means the renderer is being detached, so there is nothing to
            // apply.
            if (e.NewElement == null)
                return;

            UpdateEditorType();
            // This also refreshes the placeholder color, so no separate placeholder call is needed
            // here.
            UpdateStrokeColors();
            UpdateStrokeWidth();
            UpdateAssistiveText();
            UpdateAssistiveTextColor();
            UpdateClearButtonMode();
            UpdateLines();
        }

        /// <summary>
        /// When a touch is released, each tap recognizer that has a command runs it with a null
        /// parameter. The base result is still returned, so the inner field keeps getting its
        /// touches.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            if (ev.Action == MotionEventActions.Up)
            {
                foreach (var gesture in Element.GestureRecognizers)
                {
                    if (gesture is TapGestureRecognizer tapGestureRecognizer && tapGestureRecognizer.Command != null)
                    {
                        tapGestureRecognizer.Command.Execute(null);
                    }
                }
            }

            return base.OnInterceptTouchEvent(ev);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Focus affects both the WhileEditing clear button and the choice between focused and
            // normal stroke width.
            if (e.PropertyName == VisualElement.IsFocusedProperty.PropertyName)
            {
                UpdateClearButtonMode();
                UpdateStrokeWidth();
                return;
            }
            if (e.PropertyName == MaterialEditor.EditorTypeProperty.PropertyName)
            {
                UpdateEditorType();
                return;
            }
            if (e.PropertyName == MaterialEditor.StrokeColorProperty.PropertyName || e.PropertyName == MaterialEditor.FocusedStrokeColorProperty.PropertyName)
            {
                UpdateStrokeColors();
                return;
            }
            // The disabled color feeds both the stroke state list and the hint state list, so both
            // are rebuilt.
            if (e.PropertyName == MaterialEditor.DisabledStrokeColorProperty.PropertyName)
            {
                UpdateStrokeColors();
                UpdatePlaceholderColor();
                return;
            }
            if (e.PropertyName == MaterialEditor.StrokeWidthProperty.PropertyName
                || e.PropertyName == MaterialEditor.FocusedStrokeWidthProperty.PropertyName
                || e.PropertyName == VisualElement.IsFocusedProperty.PropertyName)
            {
                UpdateStrokeWidth();
                return;
            }
            if (e.PropertyName == MaterialEditor.AssistiveTextProperty.PropertyName)
            {
                UpdateAssistiveText();
                return;
            }
            if (e.PropertyName == MaterialEditor.AssistiveTextColorProperty.PropertyName)
            {
                UpdateAssistiveTextColor();
                return;
            }
            if (e.PropertyName == MaterialEditor.AssistiveTextSizeProperty.PropertyName)
            {
                // A size change after creation is only logged and not applied.
                Console.WriteLine($"{GetType().Name} doesn't support runtime change of {MaterialEditor.AssistiveTextSizeProperty.PropertyName}");
                return;
            }
            if (e.PropertyName == MaterialEditor.ClearButtonViewModeProperty.PropertyName)
            {
                UpdateClearButtonMode();
                return;
            }
            if (e.PropertyName == MaterialEditor.LinesProperty.PropertyName)
            {
                UpdateLines();
                return;
            }
            // Either color can be the one in use, depending on focus and text, so a change to
            // either recomputes the hint colors.
            if (e.PropertyName == Xamarin.Forms.Editor.PlaceholderColorProperty.PropertyName
                || e.PropertyName == MaterialEditor.FloatingLabelTextColorProperty.PropertyName)
            {
                UpdatePlaceholderColor();
                return;
            }
            if (e.PropertyName == MaterialEditor.PlaceholderFontFamilyProperty.PropertyName
                || e.PropertyName == MaterialEditor.PlaceholderFontSizeProperty.PropertyName
                || e.PropertyName == MaterialEditor.FloatingLabelFontFamilyProperty.PropertyName
                || e.PropertyName == MaterialEditor.FloatingLabelFontSizeProperty.PropertyName)
            {
                // Not supported at this time
                return;
            }
        }

        protected override void UpdatePlaceholderText()
        {
            Control.Hint = Editor.Placeholder;
        }

        protected override void UpdatePlaceholderColor()
        {
            // Example: an unfocused, empty field shows PlaceholderColor. Once it is focused or
            // holds text, the label floats and FloatingLabelTextColor is used. The choice is fixed
            // until this method runs again.
            var placeholderColor = EditText.IsFocused || !string.IsNullOrEmpty(EditText.Text) ? Editor.FloatingLabelTextColor : Editor.PlaceholderColor;
            var disableColor = Editor.DisabledStrokeColor;

            // The arguments take the same positions as in UpdateStrokeColors, with the first two
            // left null and only the disabled and hint colors supplied.
            var csl = ColorExtensions.ColorsToStateList(null, null, disableColor, placeholderColor);

            Control.HintTextColor = csl;
            // Setting both properties gives the hint the same colors whether it is drawn collapsed
            // or expanded.
            Control.DefaultHintTextColor = csl;
        }

        protected override void UpdateTextColor()
        {
            Control.EditText.SetTextColor(Editor.TextColor.ToStateList());
        }

        private void UpdateEditorType()
        {
            // Filled maps to a filled box and Outlined to an outline. Any other value removes the
            // box.
            Control.BoxBackgroundMode = Editor.EditorType == EditorType.Filled ? TextInputLayout.BoxBackgroundFilled
                : (Editor.EditorType == EditorType.Outlined ? TextInputLayout.BoxBackgroundOutline : TextInputLayout.BoxBackgroundNone);
        }

        private void UpdateStrokeColors()
        {
            // A default Color counts as unset. The layout then keeps its themed stroke colors, and
            // the placeholder refresh below is skipped.
            if (Editor.StrokeColor == default(Color))
                return;

            var strokeColors = ColorExtensions.ColorsToStateList(Editor.FocusedStrokeColor, Editor.StrokeColor, Editor.DisabledStrokeColor, Editor.StrokeColor);

            Control.SetBoxStrokeColorStateList(strokeColors);
            UpdatePlaceholderColor();
        }

        private void UpdateStrokeWidth()
        {
            if (Editor == null)
                return;

            // Converts device-independent units to pixels. For example, a width of 2 at density
            // 2.75 gives 5.5, which is truncated to 5 pixels.
            var metrics = DeviceDisplay.MainDisplayInfo;
            var density = metrics.Density;
            var strokeWidth = EditText.IsFocused ? Editor.FocusedStrokeWidth : Editor.StrokeWidth;
            Control.BoxStrokeWidth = (int)(strokeWidth * density);
        }

        private void UpdateAssistiveText()
        {
            // True only when the helper row switches on or off. For example, going from empty to
            // "Hint" gives true, while going from "A" to "B" gives false.
            var isCreatedNewHelperText = Control.HelperTextEnabled != !string.IsNullOrEmpty(Editor.AssistiveText);

            Control.HelperTextEnabled = !string.IsNullOrEmpty(Editor.AssistiveText);
            Control.HelperText = Editor.AssistiveText;

            if (isCreatedNewHelperText)
            {
                // Showing or hiding the helper row changes the control's height, so Forms is asked
                // to measure it again.
                Element?.NativeSizeChanged();
            }
        }

        private void UpdateAssistiveTextColor()
        {
            // A default color leaves the theme's helper text color in place.
            if (Editor.AssistiveTextColor == default(Color))
                return;

            Control.SetHelperTextColor(Editor.AssistiveTextColor.ToStateList());
        }

        private void UpdateClearButtonMode()
        {
            switch (Editor.ClearButtonViewMode)
            {
                case ViewMode.Always:
                    Control.EndIconMode = TextInputLayout.EndIconClearText;
                    break;
                case ViewMode.Never:
                    Control.EndIconMode = TextInputLayout.EndIconNone;
                    break;
                case ViewMode.WhileEditing:
                    // The result depends on focus at the moment of the call, which is why focus
                    // changes call this method again.
                    Control.EndIconMode = EditText.IsFocused ? TextInputLayout.EndIconClearText : TextInputLayout.EndIconNone;
                    break;
                // The end icon mode is left as it was, and the mode is only logged.
                case ViewMode.UnlessEditing:
                    // "ClearButtonViewMode.UnlessEditing" is not supported by this rendered,
                    Console.WriteLine($"{nameof(MaterialEditor.ClearButtonViewMode)}->{nameof(ViewMode.UnlessEditing)} is not supported by this rendered");
                    break;
            }
        }

        private void UpdateLines()
        {
            var lines = Editor.Lines;
            // A positive count fixes the field's height to exactly that many lines, because
            // SetLines sets both the minimum and the maximum.
            if (lines > 0)
            {
                Control.EditText.SetLines(lines);
            }
            else
            {
                // No positive line count means grow freely: the minimum is reset to one line first
                // and the maximum is then lifted to int.MaxValue, so no line cap is left in place.
                Control.EditText.SetMinLines(1);
                Control.EditText.SetMaxLines(int.MaxValue);
            }
        }

        private void ControlFocusChanged(object sender, FocusChangeEventArgs e)
        {
            UpdateClearButtonMode();
            UpdatePlaceholderColor();

            Element.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, e.HasFocus);
        }
    }
}
