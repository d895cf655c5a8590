/*
 * Builds the data template that draws a checkbox-type issue field on the edit page. Each generated
 * view is a styled container holding one CheckboxView, whose checked state, enabled state, tap
 * command and label text all bind by path to the item's field view model.
 */
using TalreRen.Forms.Behaviors;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.AddEdit;

public partial class IssueEditContentPage : BaseContentPage<IssueEditViewModel>
{
    private DataTemplate CreateCheckboxFieldTemplate()
    {
        // The factory lambda runs for each created view, so every field gets its own container,
        // behavior and bindings instead of sharing instances.
        return new DataTemplate(() =>
        {
            var container = new BaseContentView<IssueEditCheckboxFieldViewModel>
            {
                Style = (Style)FindResource("CheckboxTypedContainerStyle")
            };
            container.Behaviors.Add(new ShowFieldHistoryInfoCommandToGestureRecognizerBehavior());

            var checkbox = new CheckboxView
            {
                VerticalOptions = LayoutOptions.Center,
                Margin = (Thickness)FindResource("SmallMarginLeftRight")
            };
            checkbox.SetBinding(CheckboxView.IsCheckedProperty, new Binding(nameof(IssueEditCheckboxFieldViewModel.IsChecked)));
            checkbox.SetBinding(VisualElement.IsEnabledProperty, new Binding(nameof(BaseIssueEditFieldViewModel.IsEditable)));
            checkbox.SetBinding(TouchEffect.CommandProperty, new Binding(nameof(IssueEditCheckboxFieldViewModel.ChangeStateCommand)));

            // The format joins the two bound values with one space, so the field label is followed
            // by whatever the converter returns for IsMandatory.
            var text = new MultiBinding
            {
                StringFormat = "{0} {1}"
            };
            text.Bindings.Add(new Binding("FieldLabel"));
            text.Bindings.Add(new Binding("IsMandatory", converter: (IValueConverter)FindResource("IsMandatoryConverter")));
            checkbox.SetBinding(BaseCheckboxView.TextProperty, text);

            container.Content = checkbox;
            return container;
        });
    }
}
