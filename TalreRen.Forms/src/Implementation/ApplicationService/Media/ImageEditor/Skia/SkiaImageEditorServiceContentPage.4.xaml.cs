/*
 * Builds the view for each sticker item: a fixed-size ContentView that wraps an image whose source
 * is converted from the item, plus a "Selected" visual state that paints the background white.
 * Sizes come from FindResource, which searches the elements in parentValues in order before it
 * falls back to the application-wide resources.
 */
using FFImageLoading.Forms;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;

namespace TalreRen.Forms.Implementation.ApplicationService.Media.ImageEditor.Skia
{
    public partial class SkiaImageEditorServiceContentPage : BaseContentPage<SkiaImageEditorServiceViewModel>, global::ApplicationService.Contract.Media.IImageEditorService
    {
        private sealed partial class tk
        {
            internal object LoadDataTemplate()
            {
                // This is the only state in the group, so leaving it returns the background to the
                // element's own value.
                var selectedState = new VisualState { Name = "Selected" };
                selectedState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.White });

                var commonStates = new VisualStateGroup { Name = "CommonStates" };
                commonStates.States.Add(selectedState);

                var image = new TalreRen.Toolkit.XF.Controls.Image
                {
                    HeightRequest = (double)FindResource("StickerItemHeight"),
                    WidthRequest = (double)FindResource("StickerItemWidth")
                };
                // Path "." binds to the item itself, and the converter receives the primary colour
                // as a dynamic resource reference rather than a resolved colour.
                image.SetBinding(CachedImage.SourceProperty, new Binding(
                    ".",
                    converter: new StickerTypeToImageSourceConverter(),
                    converterParameter: new Xamarin.Forms.Internals.DynamicResource("MDPrimaryColor")));

                var contentView = new ContentView
                {
                    HeightRequest = (double)FindResource("StickerItemHeight"),
                    WidthRequest = (double)FindResource("StickerItemWidth"),
                    Content = image
                };
                // The states go on the ContentView rather than the image, so the white background
                // fills the whole item.
                VisualStateManager.SetVisualStateGroups(contentView, new VisualStateGroupList { commonStates });

                return contentView;
            }

            private object FindResource(string key)
            {
                // The first element in parentValues whose own dictionary holds the key wins, so a
                // nearer definition overrides the application one; callers cast the result, for
                // example to double for item sizes.
                foreach (object parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
                        return value;
                }

                // The indexer throws if no dictionary defines the key.
                return Application.Current.Resources[key];
            }
        }
    }
}
