// Stands in for Google.Android.Material.Chip.Chip: a compact button with an icon and a close icon, keeping their
// colours, stroke and visibility; a caller can click the close icon (PerformCloseIconClick).
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;

namespace Google.Android.Material.Chip
{
    public partial class Chip : global::Android.Widget.Button
    {
        private global::Android.Views.View.IOnClickListener _closeIconClickListener;

        public Chip(Context context)
            : base(context)
        {
        }

        public ColorStateList ChipBackgroundColor { get; set; }

        public bool ChipIconVisible { get; set; }

        public Drawable ChipIcon { get; set; }

        public ColorStateList ChipIconTint { get; set; }

        public bool CloseIconVisible { get; set; }

        public Drawable CloseIcon { get; set; }

        public ColorStateList CloseIconTint { get; set; }

        public float ChipStrokeWidth { get; set; }

        public ColorStateList ChipStrokeColor { get; set; }

        public void SetOnCloseIconClickListener(global::Android.Views.View.IOnClickListener listener) => _closeIconClickListener = listener;

        public bool PerformCloseIconClick()
        {
            _closeIconClickListener?.OnClick(this);
            return _closeIconClickListener != null;
        }
    }
}
