/*
 * Fixes MediaType to Photo for photo media results.
 */
using ApplicationService.Contract.Media;

namespace ApplicationService.Android.Media
{
    internal abstract class PhotoMediaResult : MediaResult
    {
        public override MediaType MediaType => MediaType.Photo;
    }
}
