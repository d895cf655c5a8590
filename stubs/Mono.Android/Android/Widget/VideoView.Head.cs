// Stands in for Android.Widget's VideoView and MediaController: the video path and controller set are kept and
// playing is a state; nothing is played or drawn.
using Android.Content;

namespace Android.Widget
{
    public partial class VideoView : Android.Views.View, MediaController.IMediaPlayerControl
    {
        public VideoView(Context context) : base(context)
        {
        }

        public string VideoPath { get; private set; }

        public MediaController MediaController { get; private set; }

        public Android.Media.MediaPlayer.IOnErrorListener OnErrorListener { get; private set; }

        public bool IsPlaying { get; private set; }

        public void SetVideoPath(string path) => VideoPath = path;

        public void SetMediaController(MediaController controller) => MediaController = controller;

        /// <summary>
        /// The error listener is only stored and never called, since nothing plays; on Android it
        /// hears of playback errors.
        /// </summary>
        public void SetOnErrorListener(Android.Media.MediaPlayer.IOnErrorListener l) => OnErrorListener = l;

        public void Start() => IsPlaying = true;

        public void StopPlayback() => IsPlaying = false;
    }

    public partial class MediaController : FrameLayout
    {
        public MediaController(Context context) : base(context)
        {
        }

        public IMediaPlayerControl MediaPlayer { get; private set; }

        public void SetMediaPlayer(IMediaPlayerControl player) => MediaPlayer = player;

        public partial interface IMediaPlayerControl
        {
        }
    }
}
