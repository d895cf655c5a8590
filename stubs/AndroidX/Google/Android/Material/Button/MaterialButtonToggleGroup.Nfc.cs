// Stands in for the bound argument name P1 of the toggle group's ButtonChecked event, read by the date-time
// dialog as whether the button is checked.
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
