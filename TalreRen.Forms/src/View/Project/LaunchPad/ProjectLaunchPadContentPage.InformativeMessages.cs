/*
 * Builds the item template for informative messages on the launch pad page: each item becomes a
 * banner view whose attached behavior reads the view's binding context as the message and colors
 * it by level through two converters.
 */
using Presentation.ViewModel.Project.LaunchPad;
using TalreRen.Forms.Behaviors;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Project.LaunchPad;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ProjectLaunchPadContentPage : BaseContentPage<ProjectLaunchPadViewModel>
{
    private static DataTemplate CreateInformativeMessageTemplate()
    {
        // The factory runs once per created view, so each banner gets its own behavior and
        // converter instances.
        return new DataTemplate(() =>
        {
            var informativeMessageContextHolder = new BannerContentView
            {
                StyleId = "InformativeMessageContextHolder"
            };

            var bannerBehavior = new InformativeMessageToBannerBehavior();
            // The source is the holder itself, so the behavior follows whatever item the template
            // is bound to, including later rebinding.
            bannerBehavior.SetBinding(
                InformativeMessageToBannerBehavior.InformativeMessageProperty,
                new Binding("BindingContext", source: informativeMessageContextHolder));
            // Set as values rather than bound, so the coloring stays fixed regardless of the data.
            bannerBehavior.SetValue(
                InformativeMessageToBannerBehavior.LevelToBackgroundColorConverterProperty,
                new InformativeMessageLevelToBackgroundColorConverter());
            bannerBehavior.SetValue(
                InformativeMessageToBannerBehavior.LevelToForegroundColorConverterProperty,
                new InformativeMessageLevelToForegroundColorConverter());

            informativeMessageContextHolder.Behaviors.Add(bannerBehavior);

            // The holder is the template root, carrying the behavior attached above.
            return informativeMessageContextHolder;
        });
    }
}
