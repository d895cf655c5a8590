/*
 * Holds the three colour integers applied to a snackbar of one type: text colour, background tint
 * and action text colour.
 */
using Android.Views;
using ApplicationService.Contract.Message;
using Google.Android.Material.Snackbar;

namespace ApplicationService.Android.Message;

public struct SnackbarTypeTheme
{
    #region Properties

    public int TextColor { get; set; }
    public int BackgroundTint { get; set; }
    public int ActionTextColor { get; set; }
        
    #endregion
}
