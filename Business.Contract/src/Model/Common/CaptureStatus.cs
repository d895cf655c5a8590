/*
 * Capture outcomes: a real success, a mocked success, a permission failure or an error, with
 * Unknown as 0.
 */
namespace Business.Contract.Model.Common
{
    public enum CaptureStatus
    {
        Unknown,

        Success,

        SuccessMocked,

        PermissionNotGranted,

        Error
    }
}
