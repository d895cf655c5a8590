/*
 * Part of the issue edit page that builds the repeating editor for each text field of an issue.
 * The data template wraps a multi-line text editor in a holder view typed to the field's view
 * model. The editor's text, enabled state, label, mandatory flag and focus bind to the item's
 * properties. Two input-method behaviors take their input method from the holder's view model. The
 * container style is looked up first in the page's resources and then in the application's.
 */
using Autofac;
using SkiaSharp;
using TalreRen.Forms.Behaviors;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using System.Reactive.Disposables;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Reactive.Linq;
using Presentation.UI.Generic;
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.AddEdit.Field;
using ReactiveUI;
using TalreRen.Toolkit.XF.Controls.Field;
using TalreRen.Toolkit.XF.Core;
using Xamarin.Forms.Internals;

namespace TalreRen.Forms.View.Issue.AddEdit
{
    [Preserve(AllMembers = true)]
    public partial class IssueEditContentPage : BaseContentPage<IssueEditViewModel>
    {
        /// <summary>
        /// Given to each holder as its StyleId when none is set yet.
        /// </summary>
        private const string IssueEditTextFieldBindingContextHolderName = "This_IssueEditTextFieldBindingContextHolder";

        private bool _initializeFromApplicationParametersCompleted;
        private bool _detectIssuePropertiesChanged;


        private DataTemplate CreateIssueEditTextFieldDataTemplate()
        {
            return new DataTemplate(() =>
            {
                // The holder carries the item's binding context and is the named source for the
                // behavior bindings below.
                var bindingContextHolder = new BaseContentView<IssueEditTextFieldViewModel>();
                if (bindingContextHolder.StyleId == null)
                {
                    bindingContextHolder.StyleId = IssueEditTextFieldBindingContextHolderName;
                }
                // If neither resource dictionary has this key, Style is set to null.
                bindingContextHolder.Style = FindStaticStyle("IssueFieldContainerViewStyle");

                var editor = new MultiLineTextBasedFieldEditorContentView();
                // One-way, so the field's Text reaches the editor but edits are not pushed back
                // through this binding.
                editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("Text", BindingMode.OneWay));
                editor.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditable"));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.IsTextEditorFocusedProperty, new Binding("IsFocused"));

                var textInputMethodBehavior = new TextInputMethodInputViewBehavior();
                // The source is the holder itself, so the input method comes from the holder's
                // ViewModel rather than from the behavior's own binding context.
                textInputMethodBehavior.SetBinding(BaseInputMethodBehavior<InputView>.InputMethodProperty,
                    new Binding("ViewModel.TextInputMethod", source: bindingContextHolder));
                editor.TextInputViewBehaviors.Add(textInputMethodBehavior);

                var accessoryViewInputMethodBehavior = new AccessoryViewInputMethodInputViewBehavior();
                accessoryViewInputMethodBehavior.SetBinding(BaseInputMethodBehavior<InputView>.InputMethodProperty,
                    new Binding("ViewModel.TextInputMethod", source: bindingContextHolder));
                editor.TextInputViewBehaviors.Add(accessoryViewInputMethodBehavior);

                bindingContextHolder.Content = editor;
                return bindingContextHolder;
            });
        }

        private Xamarin.Forms.Style FindStaticStyle(string key)
        {
            // Page resources are searched first, so a page entry overrides an application entry
            // with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                // A value under this key that is not a Style gives null.
                return value as Xamarin.Forms.Style;
            }

            // Application.Current may be null, and then the lookup falls through to null.
            var applicationResources = Xamarin.Forms.Application.Current?.Resources;
            if (applicationResources != null && applicationResources.TryGetValue(key, out value))
            {
                return value as Xamarin.Forms.Style;
            }

            return null;
        }
    }
}
