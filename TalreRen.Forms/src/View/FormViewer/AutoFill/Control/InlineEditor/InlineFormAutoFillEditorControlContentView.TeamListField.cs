/*
 * Builds the inline editor for a team list auto-fill field as a data template, showing the field's
 * value as read-only single-line text inside an auto-fill wrapper. The wrapper carries the field's
 * behavior, switch-value and editability commands, and enabled state. A bindable property also
 * exposes a content view slot for a field editor.
 */
using System.Reactive.Disposables;
using ReactiveUI;
using TalreRen.Toolkit.XF.Controls.Field;
using TalreRen.Toolkit.XF.Core;
using Xamarin.Forms;
using TalreRen.Reusable;

using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.Converters;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
	public partial class InlineFormAutoFillEditorControlContentView : BaseContentView<InlineFormAutoFillEditorControlViewModel>
	{
		/// <summary>
		/// Created through the toolkit helper, which takes the owner type and the value type as
		/// type arguments.
		/// </summary>
		public static readonly BindableProperty FieldEditorContentViewProperty =
			BindablePropertyExtension.Create<InlineFormAutoFillEditorControlContentView, ContentView>();
		public ContentView FieldEditorContentView
		{
			get => (ContentView)GetValue(FieldEditorContentViewProperty);
			set => SetValue(FieldEditorContentViewProperty, value);
		}

		/// <summary>
		/// Each time the template is used, the factory lambda builds a new editor tree: a text
		/// editor inside a wrapper inside a typed content view.
		/// </summary>
		private static DataTemplate CreateTeamListFieldDataTemplate()
		{
			return new DataTemplate(() =>
			{
				var fieldContentView = new SingleLineTextBasedFieldEditorContentView();
				// The editor takes its data context from the nearest wrapper above it. It resolves
				// only after the wrapper places it as its field content.
				fieldContentView.SetBinding(BindingContextProperty, new Binding(
					"BindingContext",
					source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
				fieldContentView.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof(FormAutoFillTeamListFieldViewModel.Value));
				fieldContentView.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof(FormAutoFillTeamListFieldViewModel.FieldLabel), BindingMode.OneWay);
				fieldContentView.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, nameof(FormAutoFillTeamListFieldViewModel.IsMandatory), BindingMode.OneWay);
				// Set as a fixed value, not bound, so the text can never be edited here; only the
				// wrapper's commands change the value.
				fieldContentView.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);

				var wrapperContentView = new AutoFillFieldEditorWrapperContentView();
				wrapperContentView.SetBinding(AutoFillBehaviorKeepOriginalValueBehavior.AutoFillBehaviorProperty, nameof(FormAutoFillTeamListFieldViewModel.Behavior), BindingMode.OneWay);
				// The converter turns the field's behavior object into the command the wrapper
				// runs to switch values.
				wrapperContentView.SetBinding(AutoFillFieldEditorWrapperContentView.SwitchValueCommandProperty, new Binding(
					nameof(FormAutoFillTeamListFieldViewModel.Behavior),
					BindingMode.OneWay,
					new AutoFillBehaviorSwitchValueCommandConverter()));
				wrapperContentView.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty, new Binding(
					nameof(FormAutoFillTeamListFieldViewModel.Behavior),
					BindingMode.OneWay,
					new AutoFillBehaviorCheckFieldEditabilityCommandConverter()));
				// IsEditable drives IsEnabled on the whole wrapper, so a non-editable field also
				// disables the inner editor.
				wrapperContentView.SetBinding(IsEnabledProperty, nameof(FormAutoFillTeamListFieldViewModel.IsEditable), BindingMode.OneWay);
				wrapperContentView.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldContentView);

				// The outer view is typed to the team list field view model and gets its data
				// context from where the template is applied.
				var contentView = new BaseContentView<FormAutoFillTeamListFieldViewModel>();
				contentView.Content = wrapperContentView;
				return contentView;
			});
		}
	}
}
