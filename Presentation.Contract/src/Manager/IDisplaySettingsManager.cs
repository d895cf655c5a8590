/*
 * Exposes display settings of a caller-chosen type and notifies observers when they change.
 */
using System.ComponentModel;

namespace Presentation.Contract.Manager
{
    public interface IDisplaySettingsManager<TDisplaySettings> : INotifyPropertyChanged
    {
        TDisplaySettings DisplaySettings { get; }
    }
}
