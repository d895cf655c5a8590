/*
 * Toast severity levels; Normal is zero, so it is the default.
 */
namespace ApplicationService.Contract.Message
{
    public enum ToastType
    {
        Normal = 0,

        Info = 1,

        Success = 2,

        Warning = 3,

        Error = 4
    }
}
