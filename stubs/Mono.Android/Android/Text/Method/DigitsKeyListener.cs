// Stands in for Android.Text.Method's key listeners: DigitsKeyListener keeps the characters it accepts.
namespace Android.Text.Method
{
    public partial interface IKeyListener
    {
    }

    public partial class DigitsKeyListener : Java.Lang.Object, IKeyListener
    {
        private DigitsKeyListener(string accepted)
        {
            Accepted = accepted;
        }

        public string Accepted { get; }

        public static DigitsKeyListener GetInstance(string accepted) => new DigitsKeyListener(accepted);
    }
}
