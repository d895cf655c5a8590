// Stands in for Android.Content.Res.ColorStateList: one colour, the default one, for every state.
namespace Android.Content.Res
{
    public partial class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(int[][] states, int[] colors)
        {
            // As on Android, the default is the colour of the last entry whose state set is empty (the catch-all), else
            // the first colour.
            DefaultColor = colors.Length > 0 ? colors[System.Math.Max(0, System.Array.FindLastIndex(states, s => s.Length == 0))] : 0;
        }

        public int DefaultColor { get; }

        public static ColorStateList ValueOf(Android.Graphics.Color color) => new ColorStateList(new int[0][], new int[] { color });
    }
}
