/*
 * Builds the data template that shows one text-value history entry as a read-only single-line
 * field editor. Each editor takes its binding context from the nearest ancestor whose binding
 * context is an ITextValueFormFieldHistoryViewModel, and binds its label, text and tap command to
 * that context. Its inner MaterialEntry gets a style whose Normal visual state colours the
 * floating label, stroke and text from IsNewChange.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Presentation.ViewModel.FormViewer.History.Control.Inline;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Controls.Field;

namespace TalreRen.Forms.View.FormViewer.History.Control.Inline
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InlineFormHistoryControlContentView : BaseContentView<Presentation.ViewModel.FormViewer.History.Control.Inline.InlineFormHistoryControlViewModel>, IFormHistoryControlView
    {
        private DataTemplate CreateTextValueHistoryTemplate()
        {
            // The factory runs once per rendered item, so every entry gets its own editor, style
            // and state objects.
            return new DataTemplate(() =>
            {
                var editor = new SingleLineTextBasedFieldEditorContentView();

                // The FieldLabel, Text and ActionCommand paths below resolve against this
                // ancestor's context, not the editor's default inherited one.
                editor.SetBinding(BindingContextProperty, new Binding(".", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ITextValueFormFieldHistoryViewModel))));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, "FieldLabel");
                editor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
                editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, "Text");
                editor.SetBinding(BaseTextBasedFieldEditorContentView.OnTapCommandProperty, "ActionCommand");

                // Derives from the BaseMaterialEntryStyle resource, so the base setters still
                // apply beside the state setters added here.
                var entryStyle = new Style(typeof(MaterialEntry))
                {
                    BasedOn = (Style)FindResource("BaseMaterialEntryStyle")
                };

                var normalState = new VisualState { Name = "Normal" };
                // The three setters share the same converter, so label, stroke and text colours
                // always agree for a given IsNewChange value.
                normalState.Setters.Add(new Setter
                {
                    Property = MaterialEntry.FloatingLabelTextColorProperty,
                    Value = new Binding("IsNewChange", converter: (IValueConverter)FindResource("IsNewChangeColorConverter"))
                });
                normalState.Setters.Add(new Setter
                {
                    Property = MaterialEntry.StrokeColorProperty,
                    Value = new Binding("IsNewChange", converter: (IValueConverter)FindResource("IsNewChangeColorConverter"))
                });
                normalState.Setters.Add(new Setter
                {
                    Property = Entry.TextColorProperty,
                    Value = new Binding("IsNewChange", converter: (IValueConverter)FindResource("IsNewChangeColorConverter"))
                });

                var commonStates = new VisualStateGroup { Name = "CommonStates" };
                commonStates.States.Add(normalState);

                var stateGroups = new VisualStateGroupList();
                stateGroups.Add(commonStates);

                // The state groups are attached through a style setter, so the Normal-state
                // colours apply to any entry given this style.
                entryStyle.Setters.Add(new Setter
                {
                    Property = VisualStateManager.VisualStateGroupsProperty,
                    Value = stateGroups
                });

                editor.SetValue(SingleLineTextBasedFieldEditorContentView.MaterialEntryStyleProperty, entryStyle);

                return editor;
            });
        }
    }
}
