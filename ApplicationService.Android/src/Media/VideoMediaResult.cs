/*
 * Fixes MediaType to Video for video media results.
 */
using ApplicationService.Contract.Media;

namespace ApplicationService.Android.Media
{
    internal abstract class VideoMediaResult : MediaResult
    {
        public override MediaType MediaType => MediaType.Video;
    }
}
