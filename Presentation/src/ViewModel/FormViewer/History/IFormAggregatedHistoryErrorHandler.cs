/*
 * Receives exceptions raised while rendering aggregated form history, together with the
 * FormAggregatedHistoryViewModel involved.
 */
using System;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Service.ItemHistory;

namespace Presentation.ViewModel.FormViewer.History
{
    public interface IFormAggregatedHistoryErrorHandler
    {
        void HandleRenderingException(FormAggregatedHistoryViewModel formAggregatedHistoryViewModel, Exception exception);
    }
}
