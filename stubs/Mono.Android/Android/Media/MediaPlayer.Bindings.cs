// Stands in for Android.Media.MediaPlayer as bound libraries name it; nothing is played.
namespace Android.Media
{
    public partial class MediaPlayer : Java.Lang.Object
    {
    }
}
