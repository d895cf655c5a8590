// Stands in for Android.Media.MediaPlayer's error listener: nothing is played, so no error is told.
namespace Android.Media
{
    public partial class MediaPlayer
    {
        public partial interface IOnErrorListener
        {
            bool OnError(MediaPlayer mp, MediaError what, int extra);
        }
    }

    public enum MediaError
    {
        Unknown = 1,
        ServerDied = 100
    }
}
