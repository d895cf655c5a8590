/*
 * Renders the MaterialEntry control on Android as a Material TextInputLayout that holds a custom
 * TextInputEditText. CreateNativeControl builds the layout and registers the renderer as a focus
 * listener on the inner edit text. OnElementChanged then applies every custom property once, and
 * OnElementPropertyChanged reapplies only the property that changed. Focus drives much of the
 * look: icon visibility, the clear button, stroke width and hint color are all recomputed from
 * EditText.IsFocused. The leading icon drawable is kept in a field so it can be hidden and
 * restored later, and it is released in Dispose.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Google.Android.Material.TextField;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Platforms.Droid.Extensions;
using System;
using ColorExtensions = TalreRen.Toolkit.XF.Platforms.Droid.Extensions.ColorExtensions;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using TalreRen.Toolkit.XF.Platforms.Droid.Views.EditText;
using TextInputEditText = TalreRen.Toolkit.XF.Platforms.Droid.Views.EditText.TextInputEditTextWithUnmanagedOnFocusChangeListener;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;
using Entry = Xamarin.Forms.Entry;
using Extensions1 = TalreRen.Toolkit.XF.Platforms.Droid.Extensions.IViewWithUnmanagedOnFocusChangeListenerExtensions;
using Console = System.Console;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Renderers
{
    public class AndroidMaterialEntryRenderer : EntryRendererBase<TextInputLayout>, Android.Views.View.IOnFocusChangeListener
    {
        /// <summary>
        /// Used for all four box corners in CreateNativeControl.
        /// </summary>
        private const float _cornerRadius = 16f;
        /// <summary>
        /// These go straight to SetPadding, which takes pixels, so unlike the stroke widths they
        /// are not scaled by display density.
        /// </summary>
        private const int _horizontalTextPadding = 16;
        private const int _verticalTextPadding = 0;

        /// <summary>
        /// This is null when the element is not a MaterialEntry. Only UpdateStrokeWidth checks for
        /// that; the other Update methods assume it is set.
        /// </summary>
        private MaterialEntry Entry => Element as MaterialEntry;

        /// <summary>
        /// The base entry renderer works on the edit text nested inside the layout, not on the
        /// layout itself.
        /// </summary>
        protected override EditText EditText => Control.EditText;

        /// <summary>
        /// Holds the last loaded leading icon. UpdateLeadingIconViewMode clears StartIconDrawable
        /// to hide the icon and uses this field to put it back.
        /// </summary>
        private Android.Graphics.Drawables.Drawable _startIconDrawable;

        [Preserve(Conditional = true)]
        public AndroidMaterialEntryRenderer(Context context) : base(context)
        {
        }

        protected override TextInputLayout CreateNativeControl()
        {
            // The activity is preferred, so the layout takes on the activity's theme; the plain
            // context is used when no activity is found.
            var activity = Context.GetActivity() ?? Context;
            var nativeControl = new TextInputLayout(activity);

            // Setting round border shape
            nativeControl.SetBoxCornerRadii(_cornerRadius, _cornerRadius, _cornerRadius, _cornerRadius);
            
            // Removing the edit text's own background leaves only the layout's box to be drawn.
            var editText = new TextInputEditText(activity)
            {
                Background = null
            };
            // After this, focus changes on the edit text reach OnFocusChange below.
            editText.AddOnFocusChangeListener(this);
            editText.SetPadding(_horizontalTextPadding, _verticalTextPadding, _horizontalTextPadding, _verticalTextPadding);

            // The edit text fills the layout's width and is only as tall as its content.
            LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

            nativeControl.AddView(editText, layoutParams);

            return nativeControl;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // A null new element means the renderer is being detached; every update below reads
            // Entry, so they are skipped.
            if (e.NewElement == null)
            {
                return;
            }

            UpdateEntryType();
            UpdateStrokeColors();
            UpdateStrokeWidth();
            UpdateAssistiveText();
            UpdateAssistiveTextColor();
            // The clear button and the trailing icon share the layout's end-icon slot.
            // UpdateTrailingIcon runs after this line, so a null TrailingIcon sets EndIconMode
            // back to none.
            UpdateClearButtonMode();
            // Icons load asynchronously, so each load callback reapplies its view mode as well as
            // the calls that follow here.
            UpdateLeadingIcon();
            UpdateLeadingIconViewMode();
            UpdateTrailingIcon();
            UpdateTrailingIconViewMode();
            UpdatePlaceholderColor();
            UpdatePlaceHolderText();
        }

        public override bool OnInterceptTouchEvent(Android.Views.MotionEvent ev)
        {
            // To maintain trigger accessibility we need to run the Tap/Click commands when the
            // MotionEvent is triggered in Up Action. In addition, we need to return false to notify
            // the touch event was not handled by InputLayout, which passes the touch event to the EditText
            if (ev.Action == Android.Views.MotionEventActions.Up)
            {
                // On touch-up, each tap recognizer that has a command runs it with a null
                // argument. Recognizers without a command are skipped.
                foreach (var gesture in Element.GestureRecognizers)
                {
                    if (gesture is TapGestureRecognizer tapGesture && tapGesture.Command != null)
                    {
                        tapGesture.Command.Execute(null);
                    }
                }
            }

            return base.OnInterceptTouchEvent(ev);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Each branch below returns, so one property change triggers at most one group of
            // updates.
            base.OnElementPropertyChanged(sender, e);

            // Android.Control properties
            if (e.PropertyName == VisualElement.IsFocusedProperty.PropertyName)
            {
                // OnFocusChange writes IsFocused from the native side, so a native focus change
                // runs these updates a second time through this branch. This is the path by which
                // a native focus change reaches UpdateStrokeWidth.
                UpdateLeadingIconViewMode();
                UpdateTrailingIconViewMode();
                UpdateClearButtonMode();
                UpdateStrokeWidth();
                return;
            }

            // Custom properties
            if (e.PropertyName == MaterialEntry.EntryTypeProperty.PropertyName)
            {
                UpdateEntryType();
                return;
            }

            if (e.PropertyName == MaterialEntry.StrokeColorProperty.PropertyName
                || e.PropertyName == MaterialEntry.FocusedStrokeColorProperty.PropertyName)
            {
                UpdateStrokeColors();
                return;
            }

            if (e.PropertyName == MaterialEntry.DisabledStrokeColorProperty.PropertyName)
            {
                // DisabledStrokeColor is also the disabled hint color in UpdatePlaceholderColor,
                // so both must be refreshed.
                UpdateStrokeColors();
                UpdatePlaceholderColor();
                return;
            }

            if (e.PropertyName == MaterialEntry.StrokeWidthProperty.PropertyName
                || e.PropertyName == MaterialEntry.FocusedStrokeWidthProperty.PropertyName
                || e.PropertyName == VisualElement.IsFocusedProperty.PropertyName)
            {
                UpdateStrokeWidth();
                return;
            }

            if (e.PropertyName == MaterialEntry.AssistiveTextProperty.PropertyName)
            {
                UpdateAssistiveText();
                return;
            }

            if (e.PropertyName == MaterialEntry.AssistiveTextColorProperty.PropertyName)
            {
                UpdateAssistiveTextColor();
                return;
            }

            if (e.PropertyName == MaterialEntry.AssistiveTextSizeProperty.PropertyName)
            {
                // The assistive text size is only logged here; no native property is updated at
                // runtime.
                Console.WriteLine(GetType().Name + " doesn't support runtime change of " + MaterialEntry.AssistiveTextSizeProperty.PropertyName);
                return;
            }

            if (e.PropertyName == MaterialEntry.ClearButtonViewModeProperty.PropertyName)
            {
                UpdateClearButtonMode();
                return;
            }

            if (e.PropertyName == MaterialEntry.LeadingIconProperty.PropertyName)
            {
                UpdateLeadingIcon();
                return;
            }

            if (e.PropertyName == MaterialEntry.LeadingIconViewModeProperty.PropertyName)
            {
                UpdateLeadingIconViewMode();
                return;
            }

            if (e.PropertyName == MaterialEntry.TrailingIconProperty.PropertyName)
            {
                UpdateTrailingIcon();
                return;
            }

            if (e.PropertyName == MaterialEntry.TrailingIconViewModeProperty.PropertyName)
            {
                UpdateTrailingIconViewMode();
                return;
            }

            if (e.PropertyName == MaterialEntry.PlaceholderColorProperty.PropertyName
                || e.PropertyName == MaterialEntry.FloatingLabelTextColorProperty.PropertyName)
            {
                UpdatePlaceholderColor();
                return;
            }

            if (e.PropertyName == MaterialEntry.PlaceholderFontFamilyProperty.PropertyName
                || e.PropertyName == MaterialEntry.PlaceholderFontSizeProperty.PropertyName
                || e.PropertyName == MaterialEntry.FloatingLabelFontFamilyProperty.PropertyName
                || e.PropertyName == MaterialEntry.FloatingLabelFontSizeProperty.PropertyName)
            {
                return;
            }
        }

        protected override void UpdateColor()
        {
            // The background color goes on the layout's box, because the edit text's own
            // background was removed in CreateNativeControl.
            Control.BoxBackgroundColor = Entry.BackgroundColor.ToAndroid();
            UpdateTextColor(Entry.TextColor);
        }

        protected override void UpdateTextColor(Xamarin.Forms.Color color)
        {
            EditText.SetTextColor(color.ToAndroid());
        }

        protected override void UpdatePlaceholderColor()
        {
            // The color is picked from the current state. A focused field, or one with text, uses
            // FloatingLabelTextColor; otherwise PlaceholderColor is used. That is why focus
            // changes call this method again.
            var floatingLabelColor = EditText.IsFocused ||
                                     !string.IsNullOrEmpty(EditText.Text)
                ? Entry.FloatingLabelTextColor
                : Entry.PlaceholderColor;

            var disabledColor = Entry.DisabledStrokeColor;
            // The result is [not enabled]→DisabledStrokeColor, then []→the chosen label color.
            var columnStateList = ColorExtensions.ColorsToStateList(disabledColor: disabledColor, fallbackColor: floatingLabelColor);

            // Both properties get the same list, so the hint uses these colors whether or not the
            // field is focused.
            Control.HintTextColor = columnStateList;
            Control.DefaultHintTextColor = columnStateList;
        }

        protected override void UpdatePlaceHolderText()
        {
            Control.Hint = Entry.Placeholder;
        }

        /// <summary>
        /// Called by the inner edit text through the listener registered in CreateNativeControl.
        /// </summary>
        public void OnFocusChange(Android.Views.View v, bool hasFocus)
        {
            UpdateLeadingIconViewMode();
            UpdateTrailingIconViewMode();
            UpdateClearButtonMode();

            // floating label color changes between `FloatingLabelTextColor` and `PlaceHolderColor`
            UpdatePlaceholderColor();

            // Pushes native focus into the Forms IsFocused property, which raises a property
            // change and re-enters the IsFocused branch of OnElementPropertyChanged.
            Element.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, hasFocus);
        }

        /// <summary>
        /// Any EntryType other than Filled or Outlined shows no box at all.
        /// </summary>
        private void UpdateEntryType()
        {
            // cut-out state needs to be controlled when needE
            // term states: https://material.io/components/text-fields#anatomy

            Control.BoxBackgroundMode = Entry.EntryType switch
            {
                EntryType.Filled => TextInputLayout.BoxBackgroundFilled,
                EntryType.Outlined => TextInputLayout.BoxBackgroundOutline,
                _ => TextInputLayout.BoxBackgroundNone,
            };
        }

        private void UpdateStrokeColors()
        {
            if (Entry.StrokeColor == default)
            {
                // https://github.com/material-components/material-components-android/blob/74519c4be287a92d4651aa991dd4bb7bfbedab4f/lib/java/com/google/android/material/textfield/TextInputLayout.java#L849
                // https://github.com/material-components/material-components-android/blob/74519c4be287a92d4651aa991dd4bb7bfbedab4f/lib/java/com/google/android/material/textfield/TextInputLayout.java#L853-L854
                // absence of color would cause a crash and color retrieval can only be done
                // via using the framework's surrounding context so `null` is not possible
                // see also the issue: https://github.com/material-components/material-components-android/issues/603
                return;
            }

            // The positional arguments map to focused, unfocused, disabled and fallback. A focused
            // field shows FocusedStrokeColor; a disabled field that is not focused shows
            // DisabledStrokeColor; any other field shows StrokeColor.
            var stateList = ColorExtensions.ColorsToStateList(
                Entry.FocusedStrokeColor,
                Entry.StrokeColor,
                Entry.DisabledStrokeColor,
                Entry.StrokeColor);

            Control.SetBoxStrokeColorStateList(stateList);
            // The hint colors are rebuilt here too, so they are not reached when the early return
            // above is taken.
            UpdatePlaceholderColor();
        }

        private void UpdateStrokeWidth()
        {
            if (Entry == null)
            {
                return;
            }

            // Widths are scaled by display density and truncated by the int cast. For example, a
            // width of 1 at density 2.75 gives 2.75, which becomes 2 px.
            var density = DeviceDisplay.MainDisplayInfo.Density;
            // Reads the native focus, so this has to run again after each focus change.
            var strokeWidth = EditText.IsFocused ? Entry.FocusedStrokeWidth : Entry.StrokeWidth;
            Control.BoxStrokeWidth = (int)(strokeWidth * density);
        }

        private void UpdateAssistiveText()
        {
            // True only when the helper text switches between empty and non-empty. That changes
            // the control's height, so Forms is asked to measure it again; a plain text change
            // skips this.
            var requestLayout = Control.HelperTextEnabled != !string.IsNullOrEmpty(Entry.AssistiveText);

            Control.HelperTextEnabled = !string.IsNullOrEmpty(Entry.AssistiveText);
            Control.HelperText = Entry.AssistiveText;

            if (requestLayout)
            {
                (Element as IVisualElementController)?.NativeSizeChanged();
            }
        }

        private void UpdateAssistiveTextColor()
        {
            // An unset color leaves the Material default helper text color in place.
            if (Entry.AssistiveTextColor == default)
            {
                return;
            }

            // One color applied to every state.
            Control.SetHelperTextColor(Entry.AssistiveTextColor.ToStateList());
        }

        private void UpdateClearButtonMode()
        {
            switch (Entry.ClearButtonViewMode)
            {
                case ViewMode.Always:
                    Control.EndIconMode = TextInputLayout.EndIconClearText;
                    break;
                case ViewMode.Never:
                    Control.EndIconMode = TextInputLayout.EndIconNone;
                    break;
                // WhileEditing depends on focus, so OnFocusChange and the IsFocused branch call
                // this method again.
                case ViewMode.WhileEditing:

                    Control.EndIconMode = EditText.IsFocused
                        ? TextInputLayout.EndIconClearText
                        : TextInputLayout.EndIconNone;
                    break;
                case ViewMode.UnlessEditing:
                    // Only logged; the current EndIconMode is left as it is.
                    Console.WriteLine("ClearButtonViewMode->UnlessEditing is not supported by this rendered");
                    break;
            }
        }

        private void UpdateLeadingIcon()
        {
            ImageSource imageSource = Entry.LeadingIcon;

            // A null icon clears the drawable and the cached _startIconDrawable, so
            // UpdateLeadingIconViewMode has nothing to reapply.
            if (imageSource == null)
            {
                Control.StartIconDrawable = null;
                _startIconDrawable = null;

                return;
            }
#pragma warning disable 618
           
            imageSource.SetImage(Context, bitmap =>
            {
                // Building the drawable with the context's Resources lets the bitmap be scaled for
                // the display density.
                var drawable = new Android.Graphics.Drawables.BitmapDrawable(Context.Resources, bitmap);

                Control.StartIconDrawable = drawable;
                _startIconDrawable = drawable;

                if (imageSource is FontImageSource fontImageSource)
                {
                    // Font icons are tinted with their glyph color in every state; other images
                    // keep whatever tint the layout already has.
                    Control.SetStartIconTintList(fontImageSource.Color.ToStateList());
                }

                // The callback can finish after the first view-mode pass, so visibility is applied
                // again. A hidden mode must clear the newly set drawable once more.
                UpdateLeadingIconViewMode();
            });
#pragma warning restore 618
            
        }

        private void UpdateLeadingIconViewMode()
        {
            // WhileEditing and UnlessEditing depend on focus; Never, and any other value, hide the
            // icon.
            var isVisible = Entry.LeadingIconViewMode switch
            {
                ViewMode.Always => true,
                ViewMode.WhileEditing => EditText.IsFocused,
                ViewMode.UnlessEditing => !EditText.IsFocused,
                _ => false,
            };
            Control.StartIconVisible = isVisible;

            // Hiding clears the drawable itself, and showing restores it from the field. This only
            // happens once a drawable has been loaded.
            if (_startIconDrawable != null)
            {
                Control.StartIconDrawable = isVisible ? _startIconDrawable : null;
            }
        }

        private void UpdateTrailingIcon()
        {
            ImageSource imageSource = Entry.TrailingIcon;

            if (imageSource == null)
            {
                // Because the clear button shares this slot, a null trailing icon also removes a
                // clear button set by UpdateClearButtonMode.
                Control.EndIconMode = TextInputLayout.EndIconNone;

                return;
            }
#pragma warning disable 618
            imageSource.SetImage(Context, bitmap =>
            {
                var drawable = new Android.Graphics.Drawables.BitmapDrawable(Context.Resources, bitmap);
                Control.EndIconDrawable = drawable;

                if (imageSource is FontImageSource fontImageSource)
                {
                    Control.SetEndIconTintList(fontImageSource.Color.ToStateList());
                }

                // Applied again because the load can finish after the first visibility pass.
                UpdateTrailingIconViewMode();
            });
#pragma warning restore 618
        }

        private void UpdateTrailingIconViewMode()
        {
            // This only toggles EndIconVisible, so it also shows or hides a clear button in the
            // same slot. A value with no case leaves visibility unchanged.
            switch (Entry.TrailingIconViewMode)
            {
                case ViewMode.Always:
                    Control.EndIconVisible = true;
                    break;
                case ViewMode.Never:
                    Control.EndIconVisible = false;
                    break;
                case ViewMode.WhileEditing:
                    Control.EndIconVisible = EditText.IsFocused;
                    break;
                case ViewMode.UnlessEditing:
                    Control.EndIconVisible = !EditText.IsFocused;
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The field is cleared after being disposed so no later view-mode update puts back a
            // released drawable.
            _startIconDrawable?.Dispose();
            _startIconDrawable = null;
        }
    }
}
