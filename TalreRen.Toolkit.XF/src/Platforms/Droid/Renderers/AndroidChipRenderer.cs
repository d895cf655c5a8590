/*
 * Maps the toolkit's Chip element onto a Material Components Chip view. CreateNativeControl wires
 * taps on the chip and its close icon back to the element's SendClikedEvent and SendRemoveEvent.
 * OnElementChanged creates the native chip once and pushes every property through the Update
 * methods. OnElementPropertyChanged then re-runs only the Update method that matches each changed
 * property. The element is matched against Label's bindable properties for text, color and font
 * alongside Chip's own properties.
 */
using System.ComponentModel;
using Android.Graphics.Drawables;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Platforms.Droid.Extensions;
using TalreRen.Toolkit.XF.Platforms.Droid.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Application = Android.App.Application;
using Color = Android.Graphics.Color;
using View = Android.Views.View;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Renderers
{
    public class AndroidChipRenderer : ViewRenderer<Chip, Google.Android.Material.Chip.Chip>
    {
        [Preserve(Conditional = true)]
        public AndroidChipRenderer(Android.Content.Context context) : base(context)
        { }

        protected override Google.Android.Material.Chip.Chip CreateNativeControl()
        {
            var control = new Google.Android.Material.Chip.Chip(Context);
            // The lambdas read Element when a click happens, not when they are created, so a click
            // is sent to whichever element is attached at that moment.
            control.SetOnClickListener(new LambdaOnClickListener(View=> Element.SendClikedEvent()));
            control.SetOnCloseIconClickListener(new LambdaOnClickListener(View => Element.SendRemoveEvent()));
            return control;
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Chip> e)
        {
            // The native chip is built only on the first attach; a later element swap reuses it
            // and only re-applies the properties. The Update methods dereference Control and
            // Element without null checks, so they run only inside this non-null branch, after
            // SetNativeControl.
            if (e.NewElement != null)
            {
                if (Control == null)
                {
                    SetNativeControl(CreateNativeControl());
                }

                UpdateText();
                UpdateTextColor();
                UpdateFont();
                UpdateBackgroundColor();
                UpdateThumbnail();
                UpdateRemoveButton();
                UpdateIsDisabled();
                UpdateBorder();

            }
            base.OnElementChanged(e);
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Text, FormattedText, LineHeight, TextType and TextTransform changes all rebuild the
            // same plain text through UpdateText. VerticalTextAlignment has no dedicated update
            // and only requests a layout pass.
            if (e.PropertyName == Label.VerticalTextAlignmentProperty.PropertyName)
            {
                UpdateLayout();
            }
            else if (e.PropertyName == Label.TextColorProperty.PropertyName)
            {
                UpdateTextColor();
            }
            else if (e.PropertyName == Label.FontProperty.PropertyName)
            {
                UpdateFont();
            }
            else if (e.PropertyName == Label.TextProperty.PropertyName)
            {
                UpdateText();
            }
            else if (e.PropertyName == Label.FormattedTextProperty.PropertyName)
            {
                UpdateText();
            }
            else if (e.PropertyName == Label.LineHeightProperty.PropertyName)
            {
                UpdateText();
            }
            else if (e.PropertyName == Label.TextTypeProperty.PropertyName)
            {
                UpdateText();
            }
            else if (e.PropertyName == Label.TextTransformProperty.PropertyName)
            {
                UpdateText();
            }
            else if (e.PropertyName == Chip.ThumbnailProperty.PropertyName)
            {
                UpdateThumbnail();
            }
            else if (e.PropertyName == Chip.ShowRemoveButtonProperty.PropertyName)
            {
                UpdateRemoveButton();
            }
            else if (e.PropertyName == Chip.RemoveButtonImageProperty.PropertyName)
            {
                UpdateRemoveButton();
            }
            else if (e.PropertyName == Chip.IsDisabledProperty.PropertyName)
            {
                UpdateIsDisabled();
            }
            else if (e.PropertyName == Chip.BorderWidthProperty.PropertyName)
            {
                UpdateBorder();
            }
            else if (e.PropertyName == Chip.BorderColorProperty.PropertyName)
            {
                UpdateBorder();
            }
            else if (e.PropertyName == Chip.ThumbnailProperty.PropertyName)
            {
                UpdateThumbnail();
            }
            else if (e.PropertyName == Chip.ShowRemoveButtonProperty.PropertyName)
            {
                UpdateRemoveButton();
            }
            else if (e.PropertyName == Chip.RemoveButtonImageProperty.PropertyName)
            {
                UpdateRemoveButton();
            }
            else if (e.PropertyName == Chip.IsDisabledProperty.PropertyName)
            {
                UpdateIsDisabled();
            }
            else if (e.PropertyName == Chip.BorderWidthProperty.PropertyName)
            {
                UpdateBorder();
            }
            else if (e.PropertyName == Chip.BorderColorProperty.PropertyName)
            {
                UpdateBorder();
            }
        }

        /// <summary>
        /// Overrides the view's SetBackgroundColor so the color is stored in the chip's
        /// ChipBackgroundColor state list instead of the view background. Calls that arrive before
        /// the native control exists are ignored.
        /// </summary>
        public override void SetBackgroundColor(Color color)
        {
            if (Control == null)
            {
                return;
            }

            var backgroundColor = color.ToColor();
            Control.ChipBackgroundColor = backgroundColor.ToStateList();
        }

        private void UpdateText()
        {
            // UpdateFormsText applies the element's TextTransform to Text before the result is set
            // on the native chip.
            var text = Element.UpdateFormsText(Element.Text, Element.TextTransform);
            Control.Text = text;
        }

        private void UpdateFont()
        {
            // The TextView TextSize setter reads the value in scaled pixels, so FontSize is passed
            // through without conversion. A size change can alter the chip's measured size, which
            // is why a layout pass follows.
            Control.TextSize = (float)Element.FontSize;
            UpdateLayout();
        }

        private void UpdateTextColor()
        {
            var textColor = (Xamarin.Forms.Color)Element.GetValue(Label.TextColorProperty);
            Control.SetTextColor(textColor.ToAndroid());
            UpdateLayout();
        }
        private void UpdateThumbnail()
        {
            // The icon's visibility follows whether a Thumbnail is set. The drawable itself is
            // assigned in SetImage's callback. For a FontImageSource, the glyph Color is also
            // applied as ChipIconTint.
            Control.ChipIconVisible = Element.Thumbnail != null;
            if (Element.Thumbnail != null)
            {
                Element.Thumbnail.SetImage(Context, bitmap =>
                {
                    Control.ChipIcon = new BitmapDrawable(Context.Resources, bitmap);
                    if (Element.Thumbnail is FontImageSource fontImageSource)
                    {
                            Control.ChipIconTint = fontImageSource.Color.ToStateList();
                    }
                });
            }
        }
        private void UpdateRemoveButton()
        {
            // The close icon is visible only when an image exists and ShowRemoveButton is true.
            // The image is loaded whenever one is set, even while the button is hidden. A
            // FontImageSource's Color becomes CloseIconTint.
            Control.CloseIconVisible = Element.RemoveButtonImage != null && Element.ShowRemoveButton;
            if (Element.RemoveButtonImage != null)
            {
                Element.RemoveButtonImage.SetImage(Context, bitmap =>
                {
                    Control.CloseIcon = new BitmapDrawable(Context.Resources, bitmap);
                    if (Element.RemoveButtonImage is FontImageSource fontImageSource)
                    {
                        Control.CloseIconTint = fontImageSource.Color.ToStateList();
                    }
                });
            }
        }

        private void UpdateIsDisabled()
        {
            // IsDisabled is inverted into Android's Enabled flag.
            Control.Enabled = !Element.IsDisabled;
        }

        private void UpdateBorder()
        {
            // ChipStrokeWidth takes pixels, so BorderWidth is applied as a pixel value with no
            // density scaling. The color is wrapped in a state list.
            Control.ChipStrokeWidth = (float)Element.BorderWidth;
            Control.ChipStrokeColor = Element.BorderColor.ToStateList();
        }
    }
}
