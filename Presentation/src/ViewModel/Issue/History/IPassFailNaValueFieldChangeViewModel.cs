/*
 * Field change entry for a pass/fail/NA field, exposing its value.
 */
using Presentation.ViewModel.Common;

namespace Presentation.ViewModel.Issue.History
{
    public interface IPassFailNaValueFieldChangeViewModel : IFieldChangeViewModel
    {
        PassFailNa Value { get; }
    }
}
