/*
 * Builds the inline history view. Fields are grouped by page number, the pages are sorted in
 * ascending order, and the fields on each page are sorted by their first field box. Convert turns
 * each supported field view model into a snapshot object that holds its label, change flag,
 * command and current value. Fields of any other kind are dropped. Each page becomes a
 * FormPageViewModel, which stores its fields as a list, formats a localised page caption, and
 * enumerates as that list. The snapshot classes share their label, change flag and command through
 * an abstract base class.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Business.Contract.Model.Common.Field;
using Business.Contract.Model.Form.Field;
using Common.Extension;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.FormViewer.History;
using Presentation.ViewModel.FormViewer.History.Control.Inline;
using Presentation.ViewModel.Resource;

namespace Presentation.Implementation.Presentation.ViewModel.FormViewer.History.Control.Inline
{
    public class InlineFormHistoryControlViewModelDelegate : IInlineFormHistoryControlViewModelDelegate
    {
        public IEnumerable<IFormPageViewModel> ConvertAggregate(IAggregatedItemHistoryViewModel aggregatedItemHistoryViewModel)
        {
            // A null aggregate returns null rather than an empty list, so callers have to handle
            // both.
            if (aggregatedItemHistoryViewModel == null)
            {
                return null;
            }

            // Pages are ordered by page number, and the outer ToList builds every page now rather
            // than on enumeration.
            return aggregatedItemHistoryViewModel.Fields
                                                 .GroupBy(f => f.FormFieldTemplate.Page)
                                                 .OrderBy(g => g.Key)
                                                 .Select(g =>
                                                 {
                                                     // Sorts by the first box's Sort, then Y, then X. For
                                                     // example, fields whose first boxes have (Sort, Y,
                                                     // X) of (1, 50, 10), (1, 20, 90) and (0, 80, 5) come
                                                     // out as the third, then the second, then the first.
                                                     // This query is deferred, and FormPageViewModel runs
                                                     // it once when it copies the fields into its list.
                                                     var fields = g.OrderBy(f => f.FormFieldTemplate.FieldBoxes.FirstOrDefault().Sort)
                                                                   .ThenBy(f => f.FormFieldTemplate.FieldBoxes.FirstOrDefault().Y)
                                                                   .ThenBy(f => f.FormFieldTemplate.FieldBoxes.FirstOrDefault().X)
                                                                   .Select(Convert)
                                                                   .Where(x => x != null);

                                                     return new FormPageViewModel(g.Key, fields);
                                                 })
                                                 .ToList();
        }

        /// <summary>
        /// The first matching interface wins, so the case order decides how a view model with
        /// several of these interfaces is shown. Each snapshot takes the state values as they are
        /// at call time, so a later reassignment of the field's state does not show up in it.
        /// </summary>
        private IFormFieldHistoryViewModel Convert(IFieldViewModel fieldViewModel)
        {
            switch (fieldViewModel)
            {
                case ITextValueFieldViewModel textValueFieldViewModel:
                    return new TextValueFormFieldHistoryViewModel(textValueFieldViewModel.FieldLabel,
                                                                  textValueFieldViewModel.TextState.IsNewChange,
                                                                  textValueFieldViewModel.ActionCommand,
                                                                  textValueFieldViewModel.TextState.Value,
                                                                  textValueFieldViewModel.IsMultiLine);

                case ICheckboxValueFieldViewModel checkboxValueFieldViewModel:
                    return new CheckboxValueFormFieldHistoryViewModel(checkboxValueFieldViewModel.FieldLabel,
                                                                      checkboxValueFieldViewModel.IsCheckedState.IsNewChange,
                                                                      checkboxValueFieldViewModel.ActionCommand,
                                                                      checkboxValueFieldViewModel.IsCheckedState.Value);

                case ILinkedCheckboxValueFieldViewModel linkedCheckboxValueFieldViewModel:
                    // The group counts as changed when any child checkbox changed. Each child
                    // becomes its own checkbox snapshot, and ToList fixes the child list at
                    // conversion time.
                    return new LinkedCheckboxValueFormFieldHistoryViewModel(linkedCheckboxValueFieldViewModel.FieldLabel,
                                                                            linkedCheckboxValueFieldViewModel.Checkboxes.Any(c => c.IsCheckedState.IsNewChange),
                                                                            linkedCheckboxValueFieldViewModel.ActionCommand,
                                                                            linkedCheckboxValueFieldViewModel.Checkboxes
                                                                                                             .Select(c => new CheckboxValueFormFieldHistoryViewModel(c.FieldLabel,
                                                                                                                                                                     c.IsCheckedState.IsNewChange,
                                                                                                                                                                     c.ActionCommand,
                                                                                                                                                                     c.IsCheckedState.Value))
                                                                                                             .ToList());

                case IPassFailNaValueFieldViewModel passFailNaValueFieldViewModel:
                    return new PassFailNaValueFormFieldHistoryViewModel(passFailNaValueFieldViewModel.FieldLabel,
                                                                        passFailNaValueFieldViewModel.ValueState.IsNewChange,
                                                                        passFailNaValueFieldViewModel.ActionCommand,
                                                                        passFailNaValueFieldViewModel.ValueState.Value);

                case IResourceValueFieldViewModel resourceValueFieldViewModel:
                    return new ResourceValueFormFieldHistoryViewModel(resourceValueFieldViewModel.FieldLabel,
                                                                      resourceValueFieldViewModel.ResourceState.IsNewChange,
                                                                      resourceValueFieldViewModel.ActionCommand,
                                                                      resourceValueFieldViewModel.ResourceState.Value);

                default:
                    // Callers receive null for unsupported kinds, and the Where filter in
                    // ConvertAggregate removes them.
                    return null;
            }
        }

        /// <summary>
        /// A page of field snapshots that enumerates as its field list, with Key returning the same
        /// text as PageNumber.
        /// </summary>
        private class FormPageViewModel : IFormPageViewModel
        {
            public FormPageViewModel(int pageNumber, IEnumerable<IFormFieldHistoryViewModel> fields)
            {
                fields.AssertNotNull(nameof(fields));

                // PageNumber is the bare number as text, so page 3 gives "3". Page inserts the
                // same number into the localised page-numbering format.
                PageNumber = pageNumber.ToString();
                Page = string.Format(Strings.FormViewerInlineEditorPageNumberingFormat, pageNumber);
                // Copying into a list runs the deferred sort, conversion and filter exactly once,
                // so Fields stays the same across repeated reads.
                Fields = fields.ToList();
            }

            public string Page { get; }

            public string PageNumber { get; }

            public IReadOnlyList<IFormFieldHistoryViewModel> Fields { get; }

            public string Key => PageNumber;

            public IEnumerator<IFormFieldHistoryViewModel> GetEnumerator() => Fields.GetEnumerator();

            /// <summary>
            /// The non-generic enumerator reads the same list, so both kinds of enumeration yield
            /// the same fields in the same order.
            /// </summary>
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => Fields.GetEnumerator();
        }

        /// <summary>
        /// Holds the three values that every field snapshot has. They are set once in the
        /// constructor and cannot change afterwards.
        /// </summary>
        private abstract class BaseFormFieldHistoryViewModel : IFormFieldHistoryViewModel
        {
            protected BaseFormFieldHistoryViewModel(string fieldLabel, bool isNewChange, ICommand actionCommand)
            {
                FieldLabel = fieldLabel;
                IsNewChange = isNewChange;
                ActionCommand = actionCommand;
            }

            public string FieldLabel { get; }

            public bool IsNewChange { get; }

            public ICommand ActionCommand { get; }
        }

        private class TextValueFormFieldHistoryViewModel : BaseFormFieldHistoryViewModel, ITextValueFormFieldHistoryViewModel
        {
            public TextValueFormFieldHistoryViewModel(string fieldLabel, bool isNewChange, ICommand actionCommand, string text, bool isMultiLine)
                : base(fieldLabel, isNewChange, actionCommand)
            {
                Text = text;
                IsMultiLine = isMultiLine;
            }

            public string Text { get; }

            public bool IsMultiLine { get; }
        }

        private class CheckboxValueFormFieldHistoryViewModel : BaseFormFieldHistoryViewModel, ICheckboxValueFormFieldHistoryViewModel
        {
            public CheckboxValueFormFieldHistoryViewModel(string fieldLabel, bool isNewChange, ICommand actionCommand, bool isChecked)
                : base(fieldLabel, isNewChange, actionCommand)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }

        /// <summary>
        /// Checkboxes is stored exactly as it is passed in, and Convert always passes a list it has
        /// just built.
        /// </summary>
        private class LinkedCheckboxValueFormFieldHistoryViewModel : BaseFormFieldHistoryViewModel, ILinkedCheckboxValueFormFieldHistoryViewModel
        {
            public LinkedCheckboxValueFormFieldHistoryViewModel(string fieldLabel, bool isNewChange, ICommand actionCommand, IEnumerable<ICheckboxValueFormFieldHistoryViewModel> checkboxes)
                : base(fieldLabel, isNewChange, actionCommand)
            {
                Checkboxes = checkboxes;
            }

            public IEnumerable<ICheckboxValueFormFieldHistoryViewModel> Checkboxes { get; }
        }

        private class PassFailNaValueFormFieldHistoryViewModel : BaseFormFieldHistoryViewModel, IPassFailNaValueFormFieldHistoryViewModel
        {
            public PassFailNaValueFormFieldHistoryViewModel(string fieldLabel, bool isNewChange, ICommand actionCommand, PassFailNa value)
                : base(fieldLabel, isNewChange, actionCommand)
            {
                Value = value;
            }

            public PassFailNa Value { get; }
        }

        /// <summary>
        /// Keeps the resource view model reference given at conversion time.
        /// </summary>
        private class ResourceValueFormFieldHistoryViewModel : BaseFormFieldHistoryViewModel, IResourceValueFormFieldHistoryViewModel
        {
            public ResourceValueFormFieldHistoryViewModel(string fieldLabel, bool isNewChange, ICommand actionCommand, IResourceViewModel resource)
                : base(fieldLabel, isNewChange, actionCommand)
            {
                Resource = resource;
            }

            public IResourceViewModel Resource { get; }
        }
    }
}
