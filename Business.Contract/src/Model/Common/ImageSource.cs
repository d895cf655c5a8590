/*
 * Image origin, gallery or camera, with Unknown as the zero default.
 */
namespace Business.Contract.Model.Common
{
    public enum ImageSource
    {
        Unknown,

        Gallery,

        Camera
    }
}
