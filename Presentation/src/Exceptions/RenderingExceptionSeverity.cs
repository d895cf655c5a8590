/*
 * Severity carried by ViewerControlRenderingException; Critical is the enum's default value.
 */
namespace Presentation.Exceptions
{
    public enum RenderingExceptionSeverity
    {
        Critical,
        Minor
    }
}
