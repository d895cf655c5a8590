/*
 * Builds an image field's view in code and looks up its sizing values by resource key, first in
 * the page's resources and then in the application's. The thumbnail's image source and the tap
 * recognizer's command are bindings, so they resolve against whatever binding context the view
 * receives.
 */
using System;
using Presentation.ViewModel.Issue.Detail.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Converters;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Issue.Detail
{
    public partial class IssueDetailContentPage
    {
        /// <summary>
        /// Builds the template content for an image field: a padded view
        /// holding a framed thumbnail that opens the image when tapped.
        /// </summary>
        private object LoadImageFieldTemplate()
        {
            var imageFieldView = new BaseContentView<IssueDetailImageFieldViewModel>();
            // The cast assumes the resource holds a Thickness; a value of another type would throw
            // here.
            imageFieldView.Padding = (Thickness)GetStaticResource("SmallPaddingAll");

            var thumbnail = new ThumbnailImage();
            thumbnail.HeightRequest = (double)GetStaticResource("FieldImageHeight");
            thumbnail.SetValue(ThumbnailImage.IsImageFramedProperty, true);
            // The converter turns the bound resource loader into an image source for the
            // thumbnail.
            thumbnail.SetBinding(
                ThumbnailImage.ImageSourceProperty,
                new Binding("Image.AsyncResourceLoader", converter: new StreamProviderToImageSourceConverter()));

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ImageSelectedCommand"));
            thumbnail.GestureRecognizers.Add(tapGestureRecognizer);

            imageFieldView.Content = thumbnail;
            return imageFieldView;
        }

        private object GetStaticResource(string key)
        {
            // Page resources are checked first, so a page-level key overrides an application-level
            // key of the same name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            // A missing key fails loudly rather than returning null.
            throw new InvalidOperationException($"StaticResource not found for key {key}");
        }
    }
}
