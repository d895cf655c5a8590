using Presentation.ViewModel.Item.Summary;

namespace Presentation.ViewModel.Process.Summary
{
    /// <summary>
    /// Which fields a process summary shows.
    /// </summary>
    public interface IProcessDisplaySettings : IItemDisplaySettings
    {
    }
}
