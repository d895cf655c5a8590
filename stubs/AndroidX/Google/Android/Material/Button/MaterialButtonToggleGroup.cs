// Stands in for Material's MaterialButton and MaterialButtonToggleGroup: the group keeps its checked button and
// tells each change.
using System;
using Android.Content;

namespace Google.Android.Material.Button
{
    public partial class MaterialButton : global::Android.Widget.Button
    {
        public MaterialButton(Context context)
            : base(context)
        {
        }
    }

    public partial class MaterialButtonToggleGroup : global::Android.Widget.LinearLayout
    {
        public MaterialButtonToggleGroup(Context context)
            : base(context)
        {
        }

        public int CheckedButtonId { get; private set; } = -1;

        public bool SingleSelection { get; set; } = true;

        public event EventHandler<ButtonCheckedEventArgs> ButtonChecked;

        /// <summary>
        /// SingleSelection is ignored, and only the newly checked button is reported, where
        /// Material also reports the one it unchecks with isChecked false.
        /// </summary>
        public void Check(int id)
        {
            if (CheckedButtonId == id)
            {
                return;
            }
            CheckedButtonId = id;
            ButtonChecked?.Invoke(this, new ButtonCheckedEventArgs(this, id, true));
        }

        public partial class ButtonCheckedEventArgs : EventArgs
        {
            public ButtonCheckedEventArgs(MaterialButtonToggleGroup group, int checkedId, bool isChecked)
            {
                Group = group;
                CheckedId = checkedId;
                IsChecked = isChecked;
            }

            public MaterialButtonToggleGroup Group { get; }

            public int CheckedId { get; }

            public bool IsChecked { get; }
        }
    }
}
