/*
 * Drawing image quality choices; Custom is zero, so it is the default.
 */
namespace Presentation.ViewModel.Settings
{
    public enum DrawingImageQualityPreset
    {
        Custom = 0,
        Low = 1,
        Medium = 2,
        High = 3
    }
}
