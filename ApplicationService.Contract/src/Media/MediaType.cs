/*
 * Names the media kinds; Photo and Image share value zero.
 */
namespace ApplicationService.Contract.Media
{
    public enum MediaType
    {
        Photo = 0,

        /// <summary>
        /// An alias, so Image and Photo compare equal.
        /// </summary>
        Image = Photo,

        Video = 1
    }
}
