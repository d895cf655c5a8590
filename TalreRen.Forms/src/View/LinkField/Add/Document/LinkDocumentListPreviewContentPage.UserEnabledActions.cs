/*
 * Builds in code the row template for a list of user-enabled document actions. Each row shows the
 * bound action name and a switch. Toggling the switch does not write back to the view model; a
 * behavior routes the toggle to the row's command instead. The row margin is looked up in the page
 * resources first and then in the application resources.
 */
using Presentation.ViewModel.LinkField.Add.Document.Action;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Behaviors;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.LinkField.Add.Document;

public partial class LinkDocumentListPreviewContentPage
    : BaseWithBannerContentPage<Presentation.ViewModel.LinkField.Add.Document.LinkDocumentListPreviewViewModel>
{
    private DataTemplate CreateUserEnabledActionItemTemplate()
    {
        // The factory runs once for each cell that is created, so every row gets its own label,
        // switch and behavior instance.
        return new DataTemplate(() =>
        {
            var layout = new StackLayout
            {
                Margin = FindThicknessResource("MediumMarginLeftRight"),
                Orientation = StackOrientation.Horizontal
            };

            var actionNameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            actionNameLabel.SetBinding(Label.TextProperty, nameof(UserEnabledDocumentActionViewModel.ActionName));
            layout.Children.Add(actionNameLabel);

            var enabledSwitch = new Switch
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            // OneWay means the switch never writes IsEnabled itself; any change has to go through
            // SetIsEnabledCommand below.
            enabledSwitch.SetBinding(Switch.IsToggledProperty, nameof(UserEnabledDocumentActionViewModel.IsEnabled), BindingMode.OneWay);

            var switchCommandBehavior = new SwitchCommandBehavior();
            switchCommandBehavior.SetBinding(
                SwitchCommandBehavior.CommandProperty,
                nameof(UserEnabledDocumentActionViewModel.SetIsEnabledCommand));
            // The parameter is the opposite of the current state, which is the state being
            // requested. For example, IsEnabled true sends false.
            switchCommandBehavior.SetBinding(
                SwitchCommandBehavior.CommandParameterProperty,
                nameof(UserEnabledDocumentActionViewModel.IsEnabled),
                converter: new InvertedBoolConverter());
            switchCommandBehavior.SetBinding(
                SwitchCommandBehavior.ExternalSwitchStateProperty,
                nameof(UserEnabledDocumentActionViewModel.IsEnabled));
            enabledSwitch.Behaviors.Add(switchCommandBehavior);

            layout.Children.Add(enabledSwitch);

            var contentView = new BaseContentView<UserEnabledDocumentActionViewModel>
            {
                Content = layout
            };

            return new ViewCell
            {
                View = contentView
            };
        });
    }

    private Thickness FindThicknessResource(string key)
    {
        // If the page has no resource dictionary or no entry for the key, the application
        // dictionary is used. The cast throws if the value found is not a Thickness.
        if (Resources != null && Resources.TryGetValue(key, out var pageValue))
        {
            return (Thickness)pageValue;
        }

        return (Thickness)Application.Current.Resources.Get(key);
    }
}
