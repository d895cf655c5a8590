/*
 * Three message levels, Info, Warning and Error; Info is the default value.
 */
namespace Presentation.ViewModel.Common
{
    public enum MessageLevel
    {
        Info,
        Warning,
        Error
    }
}
