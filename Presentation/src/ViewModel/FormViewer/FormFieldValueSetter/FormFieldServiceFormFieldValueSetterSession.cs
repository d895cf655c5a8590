/*
 * Queues form field history entries and writes them to IFormFieldService in one CommitAsync call.
 * AddFieldHistoryInfo only stores a form, its history info and a throttling flag, and nothing
 * reaches the service until CommitAsync runs. CommitAsync sends a single entry directly and groups
 * several by form, so each form gets one batch call and all batches are awaited together.
 */
using Business.Contract.Model.Form;
using Business.Contract.Service.Form;
using Common.Collection;
using Common.Extension;
using EntitySynchronizer.Contract.Entity;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Presentation.ViewModel.FormViewer.FormFieldValueSetter
{
    public class FormFieldServiceFormFieldValueSetterSession : IFormFieldValueSetterSession
    {
        private readonly IFormFieldService _formFieldService;

        /// <summary>
        /// Pending entries in the order they were added; only a completed commit empties this list.
        /// </summary>
        private readonly List<(IForm form, IFormFieldHistoryInfo formFieldHistoryInfo, bool throttling)> _formFieldHistories;

        public FormFieldServiceFormFieldValueSetterSession(IFormFieldService formFieldService)
        {
            formFieldService.AssertNotNull(nameof(formFieldService));

            _formFieldService = formFieldService;
            _formFieldHistories = new List<(IForm form, IFormFieldHistoryInfo formFieldHistoryInfo, bool throttling)>();
        }

        public void AddFieldHistoryInfo(IForm form, IFormFieldHistoryInfo formFieldHistoryInfo, bool throttling = false)
        {
            _formFieldHistories.Add((form, formFieldHistoryInfo, throttling));
        }

        public async Task CommitAsync()
        {
            if (_formFieldHistories.Count == 0)
            {
                return;
            }

            // Only this single-entry path passes the throttling flag on; the grouped path below
            // sends just the history infos.
            if (_formFieldHistories.Count == 1)
            {
                (IForm form, IFormFieldHistoryInfo formFieldHistoryInfo, bool throttling) = _formFieldHistories.First();

                await _formFieldService.AddFormFieldHistoryAsync(form, formFieldHistoryInfo, throttling);
            }
            else
            {
                // Grouping compares form Ids rather than references, so two IForm objects with the
                // same Id share one AddFormFieldHistoriesAsync call.
                await Task.WhenAll(
                    _formFieldHistories
                        .GroupBy(
                            x => x.form,
                            LambdaEqualityComparer.Create<IForm, string>(f => f.Id))
                        .ToList()
                        .Select(g => _formFieldService.AddFormFieldHistoriesAsync(
                            g.Key,
                            g.Select(x => x.formFieldHistoryInfo).ToList())));
            }

            // If any awaited call throws, the exception propagates before this line, so the queued
            // entries stay in the list.
            _formFieldHistories.Clear();
        }
    }
}
