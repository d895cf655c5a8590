/*
 * A horizontal gradient progress bar that fills from left to right. The determinate drawing fills
 * a width proportional to Percentage and centres the formatted text in the filled part, or over
 * the whole bar when it does not fit there. The indeterminate drawing paints the rectangle that
 * the two animation parts produce: part 1 grows it from the left edge and part 2 slides it right
 * while shrinking it.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;

namespace TalreRen.Toolkit.XF.Controls
{
    public class HorizontalGradientProgressBar : BaseGradientProgressBar
    {
        /// <summary>
        /// This is the width of the moving bar as a fraction of the control width, and the full
        /// width that part 1 grows to.
        /// </summary>
        private const float _horizontalIndeterminateWidthRatio = 0.7f;
        private const float _xSpeedingFactor = 1.3f;
        private const float _widthReductionSmoothingFactor = 0.7f;
        private const float _minWidthRatio = 0.3f;

        protected override SKRect CalculateProgressBarRectIndeterminateAnimationPart1(double progress, SKImageInfo info)
        {
            var width = info.Width;
            var height = info.Height;

            // The rectangle stays anchored at the left edge and widens: with a width of 1000
            // pixels and progress 0.5, it is 350 pixels wide.
            var x = width * _horizontalIndeterminateWidthRatio * progress;

            return SKRect.Create(0.0f, 0.0f, (float)x, height);
        }

        protected override SKRect CalculateProgressBarRectIndeterminateAnimationPart2(double progress, SKImageInfo info)
        {
            var width = info.Width;
            var height = info.Height;
            // In part 2, with a width of 1000 and progress 0.5, x is 650 and the width is 700 ×
            // max(0.65, 0.3), which gives 455. At progress 1, x is 1300, past the right edge, so
            // the bar leaves the view before the loop restarts at width 0.
            var progressBarWidth = width * _horizontalIndeterminateWidthRatio;

            // Increase the speed of movement in the x coordinate.
            var x = progress * width * _xSpeedingFactor;

            // Make the width of the rectangle smoothhly smaller in the second part of the movement.
            var rectWidth = progressBarWidth * Math.Max(1 - _widthReductionSmoothingFactor * progress, _minWidthRatio);

            return SKRect.Create((float)x, 0, (float)rectWidth, height);
        }

        protected override void PaintSurfaceForDeterminateProgressBar(SKImageInfo info,
           SKCanvas canvas,
           float scale,
           float cornerRadius)
        {
            var textFontSize = FontSize * scale;
            var percentage = Percentage;
            var percentageAsText = percentage.ToString(PercentageFormat);

            // The filled width is floored to whole pixels; 0.42 of 1000 gives 420.
            var progressBarWidth = (int)Math.Floor(info.Width * percentage);

            var rectProgressBar = new SKRoundRect(new SKRect(0, 0, progressBarWidth, info.Height), cornerRadius, cornerRadius);

            // The gradient spans only the filled part, so both colours always appear whatever the
            // percentage.
            using (var paintProgressBar = new SKPaint
            {
                Shader = SKShader.CreateLinearGradient(
                    new SKPoint((new SKRect(left: 0f, top: 0f, progressBarWidth, info.Height)).Left, (new SKRect(left: 0f, top: 0f, progressBarWidth, info.Height)).Top),
                    new SKPoint((new SKRect(left: 0f, top: 0f, progressBarWidth, info.Height)).Right, (new SKRect(left: 0f, top: 0f, progressBarWidth, info.Height)).Top),
                    new SKColor[] { GradientStartColor.ToSKColor(), GradientEndColor.ToSKColor() },
                    new float[] { 0, 1 },
                    SKShaderTileMode.Clamp),
                IsAntialias = true
            })
            {
                canvas.DrawRoundRect(rectProgressBar, paintProgressBar);
            }

            var paintText = new SKPaint
            {
                Color = TextColor.ToSKColor(),
                TextSize = textFontSize
            };
            var textBounds = new SKRect();
            paintText.MeasureText(percentageAsText, ref textBounds);

            // The integer division centres the text on the filled part: 420 / 2 = 210, minus a
            // text MidX of 30, gives x = 180.
            var xText = progressBarWidth / 2 - textBounds.MidX;
            // A negative x means the filled part is too narrow for centred text, as at 0.02, where
            // 10 - 30 = -20. The text then moves to the centre of the whole bar in the alternative
            // colour.
            if (xText < 0)
            {
                xText = info.Width / 2 - textBounds.MidX;
                paintText.Color = AlternativeTextColor.ToSKColor();
            }
            // Subtracting MidY centres the text bounds vertically, because DrawText positions text
            // by its baseline.
            var yText = info.Height / 2 - textBounds.MidY;
            canvas.DrawText(percentageAsText, xText, yText, paintText);
        }

        protected override void PaintSurfaceForIndeterminateProgressBar(SKImageInfo info,
          SKCanvas canvas,
          float scale,
          float cornerRadius,
          SKRect progressBarRect)
        {
            // The gradient runs across the animated rectangle rather than the control, so the
            // colours travel with the moving bar.
            var rectProgressBar = new SKRoundRect(progressBarRect, cornerRadius, cornerRadius);
            using (var paint = new SKPaint
            {
                Shader = SKShader.CreateLinearGradient(
                    new SKPoint(progressBarRect.Left, progressBarRect.Top),
                    new SKPoint(progressBarRect.Right, progressBarRect.Top),
                    new SKColor[] { GradientStartColor.ToSKColor(), GradientEndColor.ToSKColor() },
                    new float[] { 0, 1 },
                    SKShaderTileMode.Clamp),
                IsAntialias = true
            })
            {
                canvas.DrawRoundRect(rectProgressBar, paint);
            }
        }
    }
}
