/*
 * Dashboard display mode; the first member, Unknow, is the default value.
 */
namespace Presentation.ViewModel.DashboardViewer
{
    public enum DashboardMode
    {
        Unknow,
        Mobile,
        Desktop
    }
}
