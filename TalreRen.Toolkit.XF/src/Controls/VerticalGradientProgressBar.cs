/*
 * Draws a vertical progress bar with SkiaSharp that fills from the top down, with a gradient
 * running from GradientStartColor at the top to GradientEndColor at the bottom. Determinate mode
 * fills a rounded rectangle in proportion to Percentage and centres the formatted percentage text.
 * Indeterminate mode has two phases: part 1 grows a bar from the top, and part 2 slides it down
 * while shrinking it. The result is drawn by the indeterminate paint method.
 */
using System;
using SkiaSharp;
using SkiaSharp.Views.Forms;

namespace TalreRen.Toolkit.XF.Controls;

public class VerticalGradientProgressBar : BaseGradientProgressBar
{
    
    private const float _verticalIndeterminateHeightRatio = 0.7f; // Vertical height is 70% of the total height.
    private const float _heightReductionSmoothingFactor = 0.7f;
    private const float _ySpeedingFactor = 1.3f; // Moves down 30% faster.
    private const float _minHeightRatio = 0.3f; //Vertical height does not go below 30% of the total height.

    protected override SKRect CalculateProgressBarRectIndeterminateAnimationPart1(double progress, SKImageInfo info)
    {
        var width = info.Width;
        // Example: with Height 200 and progress 0.5, the bar is 200 * 0.7 * 0.5 = 70 px tall,
        // anchored at y = 0.
        var height = info.Height * _verticalIndeterminateHeightRatio * progress;
        return SKRect.Create(0, 0, width, (float)height);
    }

    protected override SKRect CalculateProgressBarRectIndeterminateAnimationPart2(double progress, SKImageInfo info)
    {
        var width = info.Width;
        var totalHeight = info.Height;
        var maxHeight = totalHeight * _verticalIndeterminateHeightRatio;
        // The 1.3 factor makes the top edge pass the bottom before progress ends. With Height 200,
        // y reaches 200 at progress of about 0.77 and 260 at progress 1.
        var y = progress * totalHeight * _ySpeedingFactor;
        // Example: at progress 0.5 the factor is 0.65, giving 140 * 0.65 = 91 px. For progress
        // from 0 to 1 the linear term never drops below 0.3, so the Max floor only acts beyond 1.
        var height = maxHeight * Math.Max(1 - _heightReductionSmoothingFactor * progress, _minHeightRatio);
        return SKRect.Create(0, (float)y, width, (float)height);
    }

    protected override void PaintSurfaceForDeterminateProgressBar(SKImageInfo info, SKCanvas canvas, float scale,
        float cornerRadius)
    {
        var fontPixel = FontSize * scale;
        var percentage = Percentage;
        // The fill height is floored to whole pixels: 200 * 0.456 = 91.2 becomes 91.
        var progressHeight = (int)Math.Floor(info.Height * percentage);
        var percentageText = percentage.ToString(PercentageFormat);
        var rRect = new SKRoundRect(new SKRect(0, 0, info.Width, progressHeight), cornerRadius, cornerRadius);
        using (var paint = new SKPaint { IsAntialias = true })
        {
            float width = info.Width;
            float height = progressHeight;
            var rect = new SKRect(0, 0, width, height);
            paint.Shader = SKShader.CreateLinearGradient(
                new SKPoint(rect.Left, rect.Top),
                new SKPoint(rect.Left, rect.Bottom),
                new[] { GradientStartColor.ToSKColor(), GradientEndColor.ToSKColor() },
                new float[] { 0, 1 },
                SKShaderTileMode.Clamp
            );
            canvas.DrawRoundRect(rRect, paint);
        }

        var textPaint = new SKPaint { Color = TextColor.ToSKColor(), TextSize = fontPixel };
        var textBounds = new SKRect();
        textPaint.MeasureText(percentageText, ref textBounds);
        var yText = 0f;
        // When the fill is shorter than the text, the text is centred on the whole bar and drawn
        // in AlternativeTextColor, because it sits mostly outside the fill.
        if (progressHeight < textBounds.Height)
        {
            // Text bounds are measured relative to the baseline, so subtracting MidY centres the
            // glyphs on the target line rather than placing the baseline there.
            yText = (info.Height / 2) - textBounds.MidY;
            textPaint.Color = AlternativeTextColor.ToSKColor();
        }
        else
        {
            yText = (progressHeight / 2) - textBounds.MidY;
        }

        var xText = (info.Width / 2) - textBounds.MidX;
        canvas.DrawText(percentageText, xText, yText, textPaint);
    }

    protected override void PaintSurfaceForIndeterminateProgressBar(
        SKImageInfo info, SKCanvas canvas, float scale, float cornerRadius, SKRect progressBarRect)
    {
        var rRect = new SKRoundRect(progressBarRect, cornerRadius, cornerRadius);
        using (var paint = new SKPaint { IsAntialias = true })
        {
            var rect = progressBarRect;
            // The gradient spans the moving rectangle itself, so the full colour range stays on
            // the animated segment wherever it is drawn.
            paint.Shader = SKShader.CreateLinearGradient(
                new SKPoint(rect.Left, rect.Top),
                new SKPoint(rect.Left, rect.Bottom),
                new[] { GradientStartColor.ToSKColor(), GradientEndColor.ToSKColor() },
                new float[] { 0, 1 },
                SKShaderTileMode.Clamp
            );
            canvas.DrawRoundRect(rRect, paint);
        }
    }
}
