/*
 * Holds the app UI style and notifies observers when it changes.
 */
using System.ComponentModel;

namespace Presentation.Contract.Manager
{
    public interface IUIStyleManager : INotifyPropertyChanged
    {
        ApplicationUIStyle ApplicationUIStyle { get; set; }
    }
}
