/*
 * Builds Xamarin.Forms pieces for the issue edit page. These are a read-only user field whose tap
 * runs the field's change-user command, a label that shows its binding context, and a selector
 * that picks a single- or multi-line text template. It also adds an attached behavior that puts a
 * left/right swipe gesture on a field view. Setting the attached Apply property first removes any
 * attached instance of the behavior and adds a new one only when the value is true. That behavior
 * then adds the swipe recognizer when the view's binding context changes.
 */
using System.Collections.Generic;
using System.Linq;
using Presentation.UI.Generic;
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.AddEdit.Field;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Issue.AddEdit
{
    public partial class IssueEditContentPage : BaseContentPage<IssueEditViewModel>
    {
        /// <summary>
        /// The editor is always read-only, so the user is changed only through ChangeUserCommand on
        /// tap. IsReadOnly is set once, while every other property is bound per item.
        /// </summary>
        private DataTemplate CreateUserListFieldDataTemplate()
        {
            return new DataTemplate(() =>
            {
                var editor = new SingleLineTextBasedFieldEditorContentView();
                editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof(IssueEditUserListFieldViewModel.User));
                editor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
                editor.SetBinding(VisualElement.IsEnabledProperty, nameof(IssueEditUserListFieldViewModel.IsEditable));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof(IssueEditUserListFieldViewModel.FieldLabel));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, nameof(IssueEditUserListFieldViewModel.IsMandatory));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.OnTapCommandProperty, nameof(IssueEditUserListFieldViewModel.ChangeUserCommand));

                // The wrapper is typed to the user-list field view model, and its style is looked
                // up by key from the page's resources.
                return new BaseContentView<IssueEditUserListFieldViewModel>
                {
                    Style = FindStyle("IssueFieldContainerViewStyle"),
                    Content = editor
                };
            });
        }

        private static DataTemplate CreateSelfLabelDataTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label();
                // A path of "." binds to the whole binding context, so the label shows the item
                // itself as text.
                label.SetBinding(Label.TextProperty, ".");
                return label;
            });
        }
    }
    
    public class MultiLineTextFieldDataTemplateSelector: DataTemplateSelector
    {
        public DataTemplate? SingleLineTextFieldDataTemplate { get; set; }
        public DataTemplate? MultiLineTextFieldDataTemplate { get; set; }

        protected override DataTemplate? OnSelectTemplate(object item, BindableObject container)
        {
            // Items that do not implement IMultiLineTextField, or report IsMultiLine false, get
            // the single-line template. If the chosen property was never set, null is returned.
            if (item is IMultiLineTextField multiLineTextField && multiLineTextField.IsMultiLine)
            {
                return MultiLineTextFieldDataTemplate;
            }
            
            return SingleLineTextFieldDataTemplate;
        }
    }

    public class ShowFieldHistoryInfoCommandToGestureRecognizerBehavior : Toolkit.XF.Behaviors.BaseBehavior<Xamarin.Forms.View>
    {
        /// <summary>
        /// Used as ClassId to tag recognizers added by this behavior, so later checks can find
        /// them.
        /// </summary>
        private const string _behaviorGestureRegognizerId = nameof(ShowFieldHistoryInfoCommandToGestureRecognizerBehavior);

        public static readonly BindableProperty ApplyProperty = BindableProperty.CreateAttached(
            "Apply",
            typeof(bool),
            typeof(ShowFieldHistoryInfoCommandToGestureRecognizerBehavior),
            default(bool?),
            propertyChanged: OnPropertyChanged);

        public static bool? GetApply(BindableObject element)
        {
            return (bool?)element.GetValue(ApplyProperty);
        }

        public static void SetApply(BindableObject element, bool? value)
        {
            element.SetValue(ApplyProperty, value);
        }
        
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            
            // Only issue edit field view models carry the history command; any other context
            // leaves the view unchanged.
            if (View?.BindingContext is not BaseIssueEditFieldViewModel issueEditFieldViewModel)
            {
                return;
            }

            // CanExecute is checked once, with a null parameter, when the context changes. A
            // command that becomes executable later adds no recognizer until the next context
            // change.
            if (issueEditFieldViewModel.ShowFieldHistoryInfoCommand is not System.Windows.Input.ICommand command || !command.CanExecute(default))
            {
                return;
            }

            // Binding context can change many times, so this check keeps the view to one tagged
            // swipe recognizer.
            if (View.GestureRecognizers.Any(gr => gr is SwipeGestureRecognizer swipeGestureRecognizer && swipeGestureRecognizer.ClassId == _behaviorGestureRegognizerId))
            {
                return;
            }

            // One recognizer covers both directions. No CommandParameter is set, so the command
            // runs with null.
            View.GestureRecognizers.Add(
                new SwipeGestureRecognizer
                {
                    Direction = SwipeDirection.Left | SwipeDirection.Right,
                    Command = command,
                    ClassId = _behaviorGestureRegognizerId
                });
        }

        private static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not VisualElement visualElement)
            {
                return;
            }
            
            // Removing the existing instance first keeps a single behavior per element when Apply
            // is set again. False or null then leaves none attached.
            var existingBehavior = visualElement.Behaviors.FirstOrDefault(e => e is ShowFieldHistoryInfoCommandToGestureRecognizerBehavior);

            if (existingBehavior != null)
            {
                visualElement.Behaviors.Remove(existingBehavior);
            }

            if (GetApply(bindable) != true)
            {
                return;
            }

            var instance = new ShowFieldHistoryInfoCommandToGestureRecognizerBehavior();
            visualElement.Behaviors.Add(instance);
        }
    }
}
