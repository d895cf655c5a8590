/*
 * Turns the fields of an aggregated item history into view models for the external history
 * control. ConvertAggregate wraps each field view model in a private adapter and builds the whole
 * list right away. Each adapter passes identity, label, metadata, content type and command
 * straight through from the wrapped field. The new-change flag, the field-box dictionary and the
 * string value are each worked out on first access, then cached in Lazy instances for the
 * adapter's lifetime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Business.Contract.Model.Common.Field;
using Business.Contract.Model.Form.Field;
using Common.Extension;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel;
using Presentation.ViewModel.FormViewer.History;
using Presentation.ViewModel.FormViewer.History.Control.External;

namespace Presentation.Implementation.Presentation.ViewModel.FormViewer.History.Control.External
{
    public class ExternalFormHistoryControlViewModelDelegate : IExternalFormHistoryControlViewModelDelegate
    {
        public IEnumerable<IExternalFormHistoryControlFieldViewModel> ConvertAggregate(IAggregatedItemHistoryViewModel aggregatedItemHistoryViewModel)
        {
            // ToList builds every adapter now, so enumerating the result twice yields the same
            // adapter objects and shares their cached lazy values.
            return aggregatedItemHistoryViewModel.Fields
                                                 .Select(f => new ExternalFormHistoryControlFieldViewModel(f))
                                                 .ToList();
        }

        private class ExternalFormHistoryControlFieldViewModel : IExternalFormHistoryControlFieldViewModel
        {
            private readonly IFieldViewModel _fieldViewModel;
            private readonly Lazy<bool> _lazyIsNewChange;
            private readonly Lazy<IReadOnlyDictionary<string, FormViewerFieldBoxViewModel>> _lazyFieldBoxes;
            /// <summary>
            /// Caches the Task itself rather than its result, so every call to
            /// GetFieldStringValueAsync shares one load and an image is read at most once per
            /// adapter.
            /// </summary>
            private readonly Lazy<Task<string>> _lazyFieldStringValueTask;

            public ExternalFormHistoryControlFieldViewModel(IFieldViewModel fieldViewModel)
            {
                _fieldViewModel = fieldViewModel;
                _lazyIsNewChange = new Lazy<bool>(GetIsNewChange);
                _lazyFieldBoxes = new Lazy<IReadOnlyDictionary<string, FormViewerFieldBoxViewModel>>(GetFieldBoxes);
                _lazyFieldStringValueTask = new Lazy<Task<string>>(GetFieldStringValueTask);
            }

            public string FormFieldTemplateId => _fieldViewModel.FormFieldTemplate.Id;

            /// <summary>
            /// Uses the field's own label, the same one the inline view shows.
            /// </summary>
            public string FieldLabel => _fieldViewModel.FieldLabel;

            public IFormFieldTemplateMetaData TemplateMetaData => _fieldViewModel.FormFieldTemplate.MetaData;

            public FormFieldTemplateContentType ContentType => _fieldViewModel.FormFieldTemplate.ContentType;

            public IReadOnlyDictionary<string, FormViewerFieldBoxViewModel> FieldBoxes => _lazyFieldBoxes.Value;

            public bool IsNewChange => _lazyIsNewChange.Value;

            public ICommand ActionCommand => _fieldViewModel.ActionCommand;

            public Task<string> GetFieldStringValueAsync() => _lazyFieldStringValueTask.Value;

            /// <summary>
            /// Only these five field kinds carry change state, and any other kind reports false.
            /// The first matching case wins, so a view model that implements several of these
            /// interfaces is judged as text first. A linked checkbox group counts as changed when
            /// at least one child checkbox changed.
            /// </summary>
            private bool GetIsNewChange()
            {
                switch (_fieldViewModel)
                {
                    case ITextValueFieldViewModel textValueFieldViewModel:
                        return textValueFieldViewModel.TextState.IsNewChange;

                    case ICheckboxValueFieldViewModel checkboxValueFieldViewModel:
                        return checkboxValueFieldViewModel.IsCheckedState.IsNewChange;

                    case ILinkedCheckboxValueFieldViewModel linkedCheckboxValueFieldViewModel:
                        return linkedCheckboxValueFieldViewModel.Checkboxes.Any(x => x.IsCheckedState.IsNewChange);

                    case IPassFailNaValueFieldViewModel passFailNaValueFieldViewModel:
                        return passFailNaValueFieldViewModel.ValueState.IsNewChange;

                    case IResourceValueFieldViewModel resourceValueFieldViewModel:
                        return resourceValueFieldViewModel.ResourceState.IsNewChange;

                    default:
                        return false;
                }
            }

            /// <summary>
            /// Keys each box by its Id. ToDictionary throws if two boxes share an Id, and because
            /// this runs inside a Lazy, later reads of FieldBoxes rethrow that cached exception.
            /// </summary>
            private IReadOnlyDictionary<string, FormViewerFieldBoxViewModel> GetFieldBoxes()
            {
                var fieldTemplate = _fieldViewModel.FormFieldTemplate;

                return fieldTemplate.FieldBoxes
                                    .Select(b => new FormViewerFieldBoxViewModel(b, fieldTemplate))
                                    .ToDictionary(x => x.Id, x => x);
            }

            private Task<string> GetFieldStringValueTask()
            {
                switch (_fieldViewModel.FormFieldHistory)
                {
                    // This null check must stay above the general image case, which reads Value
                    // without checking it.
                    case IImageFormFieldHistory imageFormFieldHistory when imageFormFieldHistory.Value == null:
                        return Task.FromResult((string)null);

                    case IImageFormFieldHistory imageFormFieldHistory:
                        // Loads the image stream asynchronously. When the load finishes, the
                        // stream is read into a byte array and turned into a data URI tagged with
                        // the image's file format. A failed load makes t.Result throw, so the
                        // returned task ends up faulted.
                        return imageFormFieldHistory.Value
                                                    .LoadResourceAsync()
                                                    .ContinueWith(t =>
                                                    {
                                                        var s = t.Result;

                                                        if (s == null)
                                                        {
                                                            return null;
                                                        }

                                                        // Disposes the stream after conversion, including
                                                        // when the conversion throws.
                                                        using (s)
                                                        {
                                                            return s.ToByteArray(1024).ToDataUri(imageFormFieldHistory.Value.FileFormatType);
                                                        }
                                                    });

                    default:
                        // All other history kinds report their raw value, and a missing history
                        // yields a null string.
                        return Task.FromResult(_fieldViewModel.FormFieldHistory?.RawValue);
                }
            }
        }
    }
}
