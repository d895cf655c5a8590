/*
 * Builds the data templates that an inline auto-fill editor uses to render its items, and hands
 * them to the view model whenever the view model changes. ViewModelChanged calls InitContentView,
 * which assigns one template per field kind. The default template shown here is a centred label,
 * styled from resources that GetStaticResource looks up, preferring the view's own dictionary.
 */
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
using TalreRen.Forms.View.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NativeMedia;
using Presentation.ViewModel.FormViewer.AutoFill.Field;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
    public partial class InlineFormAutoFillEditorControlContentView : BaseContentView<InlineFormAutoFillEditorControlViewModel>
    {
        
        /// <summary>
        /// Runs on every view model change, so each newly assigned view model gets its own set of
        /// templates.
        /// </summary>
        protected override void ViewModelChanged()
        {
            InitContentView();
        }

        private void InitContentView()
        {
            ViewModel.AutoFillDataTemplate = LoadDataTemplate();
            ViewModel.AutoFillTextDataTemplate = LoadTextDataTemplate();
            ViewModel.AutoFillCheckBoxDataTemplate = LoadCheckBoxDataTemplate();
            ViewModel.AutoFillSingleChoiceDataTemplate = LoadSingleChoiceEditorDataTemplate();
            ViewModel.AutoFillMultiChoiceDataTemplate = LoadMultiChoiceEditorDataTemplate();
            ViewModel.AutoFillSliderDataTemplate = LoadSliderDataTemplate();
            ViewModel.AutoFillImagesDataTemplate = LoadImagesEditorDataTemplate();
            ViewModel.AutoFillStarsDataTemplate = LoadStarsEditorDataTemplate();
            ViewModel.AutoFillSignatureDataTemplate = LoadSignatureEditorDataTemplate();
        }

        private DataTemplate LoadDataTemplate()
        {
            // The factory runs once for each rendered item, so every item gets a fresh label.
            return new DataTemplate(() =>
            {
                var label = new Xamarin.Forms.Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Padding = GetStaticResource<Thickness>("SmallPaddingAll"),
                    Style = GetStaticResource<Style>("TitleLabelStyle")
                };
                // A dynamic resource keeps the colour in step with runtime resource changes,
                // unlike Padding and Style, which are read once at creation.
                label.SetDynamicResource(VisualElement.BackgroundColorProperty, "NormalCardViewBackgroundColor");
                // nameof yields only "Page", so the binding reads a Page property on whatever
                // object is the label's binding context.
                label.SetBinding(Xamarin.Forms.Label.TextProperty, nameof(FormPageViewModel.Page));
                return label;
            });
        }

        private T GetStaticResource<T>(string key)
        {
            // The view's own dictionary is checked first, so a local key overrides an
            // application-wide one with the same name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                // A value that is not of type T throws InvalidCastException here.
                return (T)value;
            }

            return (T)Application.Current.Resources[key];
        }
    }
}
