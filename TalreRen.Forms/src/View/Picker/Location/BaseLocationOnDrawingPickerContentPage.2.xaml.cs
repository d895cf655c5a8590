namespace TalreRen.Forms.View.Picker.Location
{
    public partial class BaseLocationOnDrawingPickerContentPage
    {
    }
}
