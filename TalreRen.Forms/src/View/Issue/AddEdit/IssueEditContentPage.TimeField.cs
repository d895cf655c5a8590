/*
 * Builds the data template that shows an issue's time field on the edit page as a read-only,
 * single-line text editor whose tap runs the view model's time-change command. Its container style
 * is found by key, first in the page's resources and then in the application's.
 */
using Autofac;
using ReactiveUI;
using ReactiveUI.Validation.Extensions;
using System.Reactive;
using System.Reactive.Linq;
using Common.IoC.Contract;
using Presentation;
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.AddEdit.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.AddEdit
{
    public partial class IssueEditContentPage : global::TalreRen.Forms.View.Base.BaseContentPage<global::Presentation.ViewModel.Issue.IssueEditViewModel>
    {
        private DataTemplate CreateTimeFieldTemplate()
        {
            // The factory runs each time the template is instantiated, so each field gets its own
            // container and editor. The bindings name only properties and resolve against the
            // container's binding context.
            return new DataTemplate(() =>
            {
                var container = new BaseContentView<IssueEditTimeFieldViewModel>();
                container.Style = FindTimeFieldResource<Style>("IssueFieldContainerViewStyle");

                var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof(IssueEditTimeFieldViewModel.Time));
                // Read-only is set once rather than bound, so the time is never typed. It changes
                // only through the tap command bound below.
                fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
                fieldEditor.SetBinding(VisualElement.IsEnabledProperty, nameof(BaseIssueEditFieldViewModel.IsEditable));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof(BaseIssueEditFieldViewModel.FieldLabel));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, nameof(BaseIssueEditFieldViewModel.IsMandatory));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.OnTapCommandProperty, nameof(IssueEditTimeFieldViewModel.ChangeTimeCommand));

                container.Content = fieldEditor;
                return container;
            });
        }

        /// <summary>
        /// Returns null when the key is in neither dictionary or its value is not a T, and the
        /// container style is then set to null.
        /// </summary>
        private T FindTimeFieldResource<T>(string key) where T : class
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value as T;
            }

            // The null-conditional avoids throwing when no application is current.
            var applicationResources = Application.Current?.Resources;
            if (applicationResources != null && applicationResources.TryGetValue(key, out value))
            {
                return value as T;
            }

            return null;
        }
    }
}
