/*
 * Chronological history entry holding a status label and the field changes it lists.
 */
using System.Collections.Generic;
using Business.Contract.Service.Issue;
using Presentation.ViewModel.Common;

namespace Presentation.ViewModel.Issue.History
{
    public interface IFieldChangesChronologicalItemHistoryViewModel : IChronologicalItemHistoryViewModel
    {
        StatusLabel Status { get; }
        IEnumerable<IFieldChangeViewModel> FieldChanges { get; }
    }
}
