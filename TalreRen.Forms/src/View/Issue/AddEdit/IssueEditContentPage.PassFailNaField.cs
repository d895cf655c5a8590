/*
 * Supplies the data template for a pass / fail / n.a. issue field. It builds a checkbox inside a
 * container, binds both to the field's view model, and looks up styles and converters in the
 * page's resources before the application's.
 */
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.AddEdit.Field;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Issue.AddEdit
{
    public partial class IssueEditContentPage : BaseContentPage<IssueEditViewModel>
    {
        #region Data Templates

        /// <summary>
        /// Builds the template for a pass / fail / n.a. field: a checkbox labelled with the field name and its mandatory marker
        /// </summary>
        private DataTemplate CreatePassFailNaFieldTemplate()
        {
            // The factory lambda runs for each realised item, so every field gets its own
            // container, checkbox and bindings.
            return new DataTemplate(() =>
            {
                var container = new BaseContentView<IssueEditPassFailNaFieldViewModel>
                {
                    Style = (Style)FindStaticResource("CheckboxTypedContainerStyle")
                };
                container.Behaviors.Add(new ShowFieldHistoryInfoCommandToGestureRecognizerBehavior());

                var checkbox = new PassFailNACheckboxView
                {
                    VerticalOptions = LayoutOptions.Center,
                    Margin = (Thickness)FindStaticResource("SmallMarginLeftRight")
                };
                // Binding paths resolve against the item's binding context, and the converter
                // translates between Value and the checkbox state.
                checkbox.SetBinding(PassFailNACheckboxView.ValueProperty, new Binding("Value", converter: new PassFailNaConverter()));
                checkbox.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditable"));
                // Tapping runs ChangeStateCommand through the touch effect, so state changes go
                // through the view model.
                checkbox.SetBinding(TouchEffect.CommandProperty, new Binding("ChangeStateCommand"));

                // Joins the label and the converted mandatory flag with a space; with label "Seal"
                // and a converter result of "*", the text is "Seal *".
                var textBinding = new MultiBinding
                {
                    StringFormat = "{0} {1}"
                };
                textBinding.Bindings.Add(new Binding("FieldLabel"));
                textBinding.Bindings.Add(new Binding("IsMandatory", converter: (IValueConverter)FindStaticResource("IsMandatoryConverter")));
                checkbox.SetBinding(BaseCheckboxView.TextProperty, textBinding);

                container.Content = checkbox;
                return container;
            });
        }

        /// <summary>
        /// Page resources win over application resources with the same key; the callers' casts
        /// throw if the value found has another type.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources.Get(key);
        }

        #endregion
    }
}
