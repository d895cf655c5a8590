/*
 * Builds the data templates for the issue editor's two read-only created-by fields, one showing
 * the creating team and one the creating user. Each template builds a styled container holding a
 * disabled single-line editor, whose label and text bind to the item's view model. The container
 * style comes from a lookup that tries the page's resources before the application's.
 */
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using TalreRen.Forms.Behaviors;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using Common;
using Common.Contract;
using Common.IoC.Contract;
using Common.Reactive;
using Common.Reactive.Contract;
using DynamicData;
using Presentation.ViewModel;
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.AddEdit.Field;
using ReactiveUI;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Binding = Xamarin.Forms.Binding;
using ContentView = Xamarin.Forms.ContentView;
using View = Xamarin.Forms.View;

namespace TalreRen.Forms.View.Issue.AddEdit
{
    #region Content Page - Code-behind

    public partial class IssueEditContentPage
        : BaseContentPage<IssueEditViewModel>
    {

        #region Field Templates

        /// <summary>
        /// A DataTemplate built from a factory runs the lambda for each item, so each item gets its
        /// own container and editor; the text binds to CreatedByTeam and the label to FieldLabel
        /// from the base field view model.
        /// </summary>
        private DataTemplate CreateCreatedByTeamFieldTemplate()
        {
            return new DataTemplate(() =>
            {
                var container = new BaseContentView<IssueEditCreatedByTeamFieldViewModel>();
                container.Style = (Style)this.FindIssueResource("IssueFieldContainerViewStyle");

                var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof(IssueEditCreatedByTeamFieldViewModel.CreatedByTeam));
                // The editor is flagged read-only and also disabled, and in Xamarin.Forms
                // IsEnabled set to false stops user interaction.
                fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
                fieldEditor.IsEnabled = false;
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof(BaseIssueEditFieldViewModel.FieldLabel));

                container.Content = fieldEditor;
                return container;
            });
        }

        /// <summary>
        /// Built the same way as the team template; only the container's view model type and the
        /// text binding to CreatedByUser differ.
        /// </summary>
        private DataTemplate CreateCreatedByUserFieldTemplate()
        {
            return new DataTemplate(() =>
            {
                var container = new BaseContentView<IssueEditCreatedByUserFieldViewModel>();
                container.Style = (Style)this.FindIssueResource("IssueFieldContainerViewStyle");

                var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof(IssueEditCreatedByUserFieldViewModel.CreatedByUser));
                fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
                fieldEditor.IsEnabled = false;
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof(BaseIssueEditFieldViewModel.FieldLabel));

                container.Content = fieldEditor;
                return container;
            });
        }

        private object FindIssueResource(string key)
        {
            // Page resources win over application resources with the same key, and the null check
            // covers a page with no dictionary.
            if (this.Resources != null && this.Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // Reached only when the page lookup misses.
            return Xamarin.Forms.Application.Current.Resources.Get(key);
        }

        #endregion
    }
    #endregion
}
