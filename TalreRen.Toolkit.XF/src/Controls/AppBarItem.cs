/*
 * An app bar entry described by an image and a badge string. Both are stored as bindable
 * properties on an Element, so XAML, bindings and styles can set them, and a change raises
 * property-change notifications.
 */
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls
{
    public class AppBarItem : Element
    {
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(
            propertyName: "ImageSource",
            returnType: typeof(ImageSource),
            declaringType: typeof(AppBarItem),
            defaultValue: default(ImageSource));

        public ImageSource ImageSource
        {
            set { SetValue(ImageSourceProperty, value); }
            get { return (ImageSource)GetValue(ImageSourceProperty); }
        }


        /// <summary>
        /// BadgeText defaults to null. The name passed here is the one raised in change
        /// notifications, so it matches the CLR property below.
        /// </summary>
        public static readonly BindableProperty BadgeTextProperty = BindableProperty.Create(
            propertyName: "BadgeText",
            returnType: typeof(string),
            declaringType: typeof(AppBarItem),
            defaultValue: default(string));

        public string BadgeText
        {
            set { SetValue(BadgeTextProperty, value); }
            get { return (string)GetValue(BadgeTextProperty); }
        }
    }
}
