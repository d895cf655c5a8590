/*
 * Builds the item template for a list of predefined colors. Each item is a square view holding a
 * centered color box bound to the item itself. A white "Selected" state shows as a frame around
 * the smaller box.
 */
using ApplicationService.Contract.Media;
using ReactiveUI;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.Implementation.ApplicationService.Media.ImageEditor.Skia
{
    public partial class SkiaImageEditorServiceContentPage : BaseContentPage<SkiaImageEditorServiceViewModel>, IImageEditorService
    {
        /// <summary>
        /// Both keys are read through SetDynamicResource, so item sizes follow the page's resource
        /// values, including later changes.
        /// </summary>
        private const string PredefinedColorItemSizeKey = "PredefinedColorItemSize";
        private const string PredefinedColorBoxViewSizeKey = "PredefinedColorBoxViewSize";

        private DataTemplate CreatePredefinedColorItemTemplate()
        {
            // The factory runs for each created item, so every item gets its own views and visual
            // state groups.
            return new DataTemplate(() =>
            {
                var itemView = new ContentView();
                itemView.SetDynamicResource(VisualElement.HeightRequestProperty, PredefinedColorItemSizeKey);
                itemView.SetDynamicResource(VisualElement.WidthRequestProperty, PredefinedColorItemSizeKey);

                // Using the standard group and state names lets the visual state manager switch to
                // this state when the item is selected.
                var selectedState = new VisualState { Name = "Selected" };
                selectedState.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = Color.White
                });

                var commonStates = new VisualStateGroup { Name = "CommonStates" };
                commonStates.States.Add(selectedState);

                VisualStateManager.SetVisualStateGroups(itemView, new VisualStateGroupList { commonStates });

                var colorBox = new BoxView
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                colorBox.SetDynamicResource(VisualElement.HeightRequestProperty, PredefinedColorBoxViewSizeKey);
                colorBox.SetDynamicResource(VisualElement.WidthRequestProperty, PredefinedColorBoxViewSizeKey);
                // The "." path binds the box color to the whole binding context, so each item must
                // be a Color.
                colorBox.SetBinding(BoxView.ColorProperty, ".");

                itemView.Content = colorBox;
                return itemView;
            });
        }
    }
}
