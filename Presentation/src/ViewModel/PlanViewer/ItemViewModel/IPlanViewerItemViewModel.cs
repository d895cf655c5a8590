/*
 * An item placed on a plan: its identity, the drawing and location it belongs to, its coordinates,
 * text, icon and status colour, with change notification.
 */
using System.ComponentModel;
using System.Drawing;
using Common.Drawing;

namespace Presentation.ViewModel.PlanViewer.ItemViewModel
{
    public interface IPlanViewerItemViewModel : INotifyPropertyChanged
    {
        string Id { get;  }

        string LocationId { get;  }

        string DrawingId { get;  }

        PointD Coordinates { get;  }

        string Title { get;  }

        string Subtitle { get;  }

        string Label { get;  }

        string Icon { get; }

        bool CustomPositioning { get; }

        /// <summary>
        /// Nullable, so an item may have no status colour.
        /// </summary>
        Color? ItemCurrentStatusColor { get; }

        bool ItemCurrentlyInTerminalState { get; }
    }
}
