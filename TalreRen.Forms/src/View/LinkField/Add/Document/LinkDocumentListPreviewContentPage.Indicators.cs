/*
 * Builds the carousel page's indicator strip: a template gives each item a round button tinted by
 * that item's informative-message level. The button dims and shrinks unless its item is the
 * carousel's selected item. Tapping it makes that item the selected one. Sizes come from
 * resources, looked up on the page first and then on the application.
 */
using CarouselView.FormsPlugin.Abstractions;
using Presentation.ViewModel.LinkField.Add.Document;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Converters;
using TalreRen.Toolkit.XF.Core;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.LinkField.Add.Document
{
    public partial class LinkDocumentListPreviewContentPage : BaseWithBannerContentPage<LinkDocumentListPreviewViewModel>
    {
        private DataTemplate CreateIndicatorTemplate()
        {
            // The factory runs once per item, so each indicator gets its own button, bindings and
            // trigger, with the item as BindingContext.
            return new DataTemplate(() =>
            {
                // The casts throw if a resource holds another type, e.g. an int where the size
                // expects a double.
                var indicatorViewButton = new Button
                {
                    StyleId = "IndicatorViewButton",
                    HeightRequest = (double)GetStaticResource("CustomIndicatorViewSize"),
                    WidthRequest = (double)GetStaticResource("CustomIndicatorViewSize"),
                    CornerRadius = (int)GetStaticResource("CustomIndicatorViewCornerRadius"),
                    VerticalOptions = LayoutOptions.Center
                };

                indicatorViewButton.SetBinding(
                    VisualElement.BackgroundColorProperty,
                    new Binding("InformativeMessage.Level", converter: new InformativeMessageLevelToBackgroundColorConverter()));
                // Selected items keep opacity and scale "1"; others get 0.5 and 0.8.
                indicatorViewButton.SetBinding(VisualElement.OpacityProperty, CreateSelectionBinding("0.5"));
                indicatorViewButton.SetBinding(VisualElement.ScaleProperty, CreateSelectionBinding("0.8"));

                var clickedTrigger = new EventTrigger { Event = "Clicked" };
                // On click, the carousel's SelectedItem is set to the button's BindingContext, the
                // item this indicator stands for.
                clickedTrigger.Actions.Add(new SetterTriggerAction
                {
                    Target = CarouselView,
                    Property = CarouselViewControl.SelectedItemProperty,
                    BindingValueToEvaluate = new Binding("BindingContext", source: indicatorViewButton)
                });
                indicatorViewButton.Triggers.Add(clickedTrigger);

                return new ContentView { Content = indicatorViewButton };
            });
        }

        private MultiBinding CreateSelectionBinding(string unselectedValue)
        {
            // Binds the item itself and the carousel's SelectedItem; the BoolToObjectConverter
            // parameter turns true into "1" and false into unselectedValue.
            return new MultiBinding
            {
                Converter = new EqualMultiValueConverter(),
                ConverterParameter = new BoolToObjectConverter
                {
                    TrueObject = "1",
                    FalseObject = unselectedValue
                },
                Bindings =
                {
                    new Binding("."),
                    new Binding("SelectedItem", source: CarouselView)
                }
            };
        }

        private object GetStaticResource(string key)
        {
            // Page resources take precedence; only missing keys fall through to application
            // resources.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources.Get(key);
        }
    }
}
