/*
 * View-model result enum; Unknown is the default value and is left out of GetNextValue's cycle.
 */
namespace Presentation.ViewModel.Common
{
    public enum PassFailNa
    {
        Unknown,
        Pass,
        Fail,
        NA,
        None
    }
}
