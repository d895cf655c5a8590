namespace ApplicationService.Android.View.Dialog;

using global::Android.Content.Res;
using global::Android.OS;
using global::Android.Views;
using global::Android.Widget;
using ApplicationService.Android.Extension;
using ApplicationService.Android.Helper;
using ApplicationService.Contract.DataInput;
using Common.Extension;
using System;
using System.Drawing;
using System.IO;
using System.Linq;

/// <summary>
/// Dialog that captures a drawn signature and returns it as PNG bytes, or null when nothing can be
/// rendered.
/// </summary>
public class SignatureInputDialogFragment : DataInputBaseDialogFragment<byte[], SignatureInputConfiguration>
{
    #region Private fields

    private Xamarin.Controls.SignaturePadView _signaturePadView;

    #endregion

    #region Constructors

    public SignatureInputDialogFragment(
        IActivityManager activityManager,
        SignatureInputConfiguration configuration,
        Func<string> clearButtonTitleProvider,
        Func<string> setButtonTitleProvider)
        : base(activityManager, configuration, clearButtonTitleProvider, setButtonTitleProvider)
    {
    }

    #endregion

    #region Event handlers

    public override void OnConfigurationChanged(Configuration newConfig)
    {
        base.OnConfigurationChanged(newConfig);

        // Rotation or resize changes the screen bounds, so the pad is resized and its strokes
        // rescaled to match.
        this.UpdateSignaturePadViewSize();
    }

    #endregion

    #region Helper functions

    protected override View CreateEmbeddedView(
        LayoutInflater inflater,
        ViewGroup container,
        Bundle savedInstanceState)
    {
        this._signaturePadView = new Xamarin.Controls.SignaturePadView(container.Context)
        {
            StrokeColor = this.Configuration.PathColor.ToColor(),
            CaptionText = "", 
            ClearLabelText = "",
            SignaturePromptText = ""
        };
        this._signaturePadView.SignatureLine.Visibility = ViewStates.Gone;
        this._signaturePadView.SetBackgroundColor(global::Android.Graphics.Color.Argb(10, 0, 0, 0));
        this._signaturePadView.SetGravity(GravityFlags.Center);
        this.UpdateSignaturePadViewSize();

        return this._signaturePadView;
    }

    protected override byte[] GetValue()
    {
        // Ratio from on-screen width to the configured output width, e.g. 600 configured over a
        // 300 px view gives 2, so the PNG has the configured size.
        var bitmapScalingRatio = (float)this.Configuration.SignaturePadWidth / this._signaturePadView.Width;  // NOTE: This is required because ALL data points are scaled by this scaling factor even if only GetImage is called and no data points are updated
        var image = this._signaturePadView.GetImage(bitmapScalingRatio, false, true);  // We `GetImage` first because we need the actual (blank) background

        if (image == null)
        {
            return default;
        }

        byte[] result = null;
        using (var stream = new MemoryStream())
        {
            // PNG is lossless, so the quality value 100 has no effect on the output.
            image.Compress(global::Android.Graphics.Bitmap.CompressFormat.Png, 100, stream);
            stream.TrySeekOrigin();
            result = stream.ToByteArray(1024);
            // The bitmap is recycled after its bytes are copied to free native memory at once.
            image.Recycle();
        }

        return result;
    }

    #endregion

    #region Private functions

    private void UpdateSignaturePadViewSize()
    {
        var windowManager = this.Activity.WindowManager;
        var displayMetrics = new global::Android.Util.DisplayMetrics();
        windowManager.DefaultDisplay.GetMetrics(displayMetrics);
        var screen = new { displayMetrics.Density, Size = new SizeF(displayMetrics.WidthPixels, displayMetrics.HeightPixels) };

        // Get the (physical) size limit of this view
        var viewSizeLimit = new SizeF(screen.Size.Width * 0.7f, screen.Size.Height * 0.7f);
        
        // Scale the stroke width from density independent units to pixel unit
        var bitmapActualScalingRatio = Math.Min(viewSizeLimit.Width / this.Configuration.SignaturePadWidth, viewSizeLimit.Height / this.Configuration.SignaturePadHeight);
        this._signaturePadView.StrokeWidth = (this.Configuration.PathWidth * bitmapActualScalingRatio) / screen.Density;

        // Update the actual width and height set on the view LayoutParameters
        float actualWidth = this.Configuration.SignaturePadWidth * bitmapActualScalingRatio;
        float actualHeight = this.Configuration.SignaturePadHeight * bitmapActualScalingRatio;

        // Update the data points themselves.
        // NOTE: This is required before the size change takes effect, with the lack of proper event handler
        var viewSizeScalingRatio = (float)this._signaturePadView.Width / actualWidth;
        this._signaturePadView.LayoutParameters = new LinearLayout.LayoutParams((int)actualWidth, (int)actualHeight);
        var updatedPoints = this._signaturePadView.Strokes
            .Select(points => points
                .Select(p => new System.Drawing.PointF(p.X / viewSizeScalingRatio, p.Y / viewSizeScalingRatio))
                .ToArray())
            .ToArray();
        this._signaturePadView.LoadStrokes(updatedPoints);  // This triggers the necessary refresh
    }

    #endregion
}
