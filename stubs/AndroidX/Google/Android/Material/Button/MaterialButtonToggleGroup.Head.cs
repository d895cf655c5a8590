// Stands in for the button-checked event's arguments as the date dialog reads them (P1: whether the button
// is checked).
namespace Google.Android.Material.Button
{
    public partial class MaterialButtonToggleGroup
    {
        public partial class ButtonCheckedEventArgs
        {
            public bool P1 => IsChecked;
        }
    }
}
