/*
 * Field change entry for a resource field, exposing its resource view model.
 */
using Presentation.ViewModel.Resource;

namespace Presentation.ViewModel.Issue.History
{
    public interface IResourceValueFieldChangeViewModel : IFieldChangeViewModel
    {
        IResourceViewModel Resource { get; }
    }
}
