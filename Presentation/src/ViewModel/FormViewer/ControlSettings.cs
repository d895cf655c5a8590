/*
 * Value type carrying the form viewer control mode read from a form's control settings.
 */
namespace Presentation.ViewModel.FormViewer
{
    public struct ControlSettings
    {
        public ControlSettings(FormViewerControlMode controlMode)
        {
            ControlMode = controlMode;
        }

        public FormViewerControlMode ControlMode
        {
            get;
        }
    }
}
