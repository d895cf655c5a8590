// Stands in for Android.Content.Res.ColorStateList: colours for sets of view states; the default colour is the one
// whose state set is empty (matches any state), else the first.
using System;
using System.Linq;

namespace Android.Content.Res
{
    public partial class ColorStateList : Java.Lang.Object
    {
        private readonly int[][] _states;
        private readonly int[] _colors;

        public ColorStateList(int[][] states, int[] colors)
        {
            _states = states;
            _colors = colors;
        }

        public int DefaultColor
        {
            get
            {
                var index = Array.FindIndex(_states, state => state.Length == 0);
                return _colors.Length == 0 ? 0 : _colors[index < 0 ? 0 : index];
            }
        }

        /// <summary>
        /// The colour of the first state set whose states all hold in the given ones (a negative state: does not
        /// hold).
        /// </summary>
        public int GetColorForState(int[] stateSet, int defaultColor)
        {
            for (var i = 0; i < _states.Length; i++)
            {
                if (_states[i].All(state => state > 0 ? stateSet.Contains(state) : !stateSet.Contains(-state)))
                {
                    return _colors[i];
                }
            }

            return defaultColor;
        }

        public static ColorStateList ValueOf(Android.Graphics.Color color) => new ColorStateList(new[] { new int[0] }, new[] { color.ToArgb() });
    }
}
