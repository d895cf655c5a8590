// Stands in for the entry, editor and search bar renderers of Xamarin.Forms' Android platform: the element's text,
// placeholder and colours go to the native edit text, and what is typed there comes back to the element.
using System.ComponentModel;
using Android.Content;
using Android.Widget;
using AView = Android.Views.View;

namespace Xamarin.Forms.Platform.Android
{
    public abstract class EntryRendererBase<TControl> : ViewRenderer<Entry, TControl>
        where TControl : AView
    {
        protected EntryRendererBase(Context context)
            : base(context)
        {
        }

        protected abstract EditText EditText { get; }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            if (e.NewElement != null)
            {
                if (Control == null)
                {
                    SetNativeControl(CreateNativeControl());
                    EditText.TextChanged += OnEditTextChanged;
                }

                EditText.Text = e.NewElement.Text;
                UpdatePlaceHolderText();
                UpdateColor();
                UpdatePlaceholderColor();
            }

            base.OnElementChanged(e);
        }

        /// <summary>
        /// Only text, placeholder and text colour changes are followed; font, keyboard, password,
        /// maximum length, alignment and the Completed event are left alone, unlike Xamarin.Forms'
        /// renderer.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Entry.TextProperty.PropertyName && EditText.Text != (Element.Text ?? string.Empty))
            {
                EditText.Text = Element.Text;
            }
            else if (e.PropertyName == Entry.PlaceholderProperty.PropertyName)
            {
                UpdatePlaceHolderText();
            }
            else if (e.PropertyName == Entry.TextColorProperty.PropertyName)
            {
                UpdateTextColor(Element.TextColor);
            }
            else if (e.PropertyName == Entry.PlaceholderColorProperty.PropertyName)
            {
                UpdatePlaceholderColor();
            }
        }

        protected virtual void UpdateColor() => UpdateTextColor(Element.TextColor);

        protected virtual void UpdateTextColor(Color color) => EditText.SetTextColor(color.ToAndroid());

        /// <summary>
        /// Does nothing in this stub, so PlaceholderColor is never applied; Xamarin.Forms' renderer
        /// sets the hint text colour from it.
        /// </summary>
        protected virtual void UpdatePlaceholderColor()
        {
        }

        protected virtual void UpdatePlaceHolderText() => EditText.Hint = Element.Placeholder;

        // The native text goes back to the element only where it differs (the element's own text set there comes back
        // the same), as Xamarin.Forms' renderer does.
        private void OnEditTextChanged(object sender, global::Android.Text.TextChangedEventArgs e)
        {
            if (Element != null && EditText.Text != (Element.Text ?? string.Empty))
                ((IElementController)Element).SetValueFromRenderer(Entry.TextProperty, EditText.Text);
        }
    }

    public class EntryRenderer : EntryRendererBase<EditText>
    {
        public EntryRenderer(Context context)
            : base(context)
        {
        }

        protected override EditText EditText => Control;

        protected override EditText CreateNativeControl() => new EditText(Context);
    }

    public abstract class EditorRendererBase<TControl> : ViewRenderer<Editor, TControl>
        where TControl : AView
    {
        protected EditorRendererBase(Context context)
            : base(context)
        {
        }

        protected abstract EditText EditText { get; }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            if (e.NewElement != null)
            {
                if (Control == null)
                {
                    SetNativeControl(CreateNativeControl());
                    EditText.TextChanged += OnEditTextChanged;
                }

                EditText.Text = e.NewElement.Text;
                UpdatePlaceholderText();
                UpdateTextColor();
                UpdatePlaceholderColor();
            }

            base.OnElementChanged(e);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Editor.TextProperty.PropertyName && EditText.Text != (Element.Text ?? string.Empty))
            {
                EditText.Text = Element.Text;
            }
            else if (e.PropertyName == Editor.PlaceholderProperty.PropertyName)
            {
                UpdatePlaceholderText();
            }
            else if (e.PropertyName == Editor.TextColorProperty.PropertyName)
            {
                UpdateTextColor();
            }
            else if (e.PropertyName == Editor.PlaceholderColorProperty.PropertyName)
            {
                UpdatePlaceholderColor();
            }
        }

        protected virtual void UpdateTextColor() => EditText.SetTextColor(Element.TextColor.ToAndroid());

        /// <summary>
        /// Does nothing in this stub, so PlaceholderColor is never applied; Xamarin.Forms' renderer
        /// sets the hint text colour from it.
        /// </summary>
        protected virtual void UpdatePlaceholderColor()
        {
        }

        protected virtual void UpdatePlaceholderText() => EditText.Hint = Element.Placeholder;

        // The native text goes back to the element only where it differs (the element's own text set there comes back
        // the same), as Xamarin.Forms' renderer does.
        private void OnEditTextChanged(object sender, global::Android.Text.TextChangedEventArgs e)
        {
            if (Element != null && EditText.Text != (Element.Text ?? string.Empty))
                ((IElementController)Element).SetValueFromRenderer(Editor.TextProperty, EditText.Text);
        }
    }

    public class SearchBarRenderer : ViewRenderer<SearchBar, SearchView>
    {
        public SearchBarRenderer(Context context)
            : base(context)
        {
        }

        protected override SearchView CreateNativeControl() => new SearchView(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            // Only the native control is created: neither the text nor the placeholder reaches it,
            // typed queries never reach the element and the search command is never run, unlike
            // Xamarin.Forms' renderer.
            if (e.NewElement != null && Control == null)
            {
                SetNativeControl(CreateNativeControl());
            }

            base.OnElementChanged(e);
        }
    }
}
