/*
 * Immutable value that pairs a thickness with a System.Drawing color; the constructor sets both
 * once, and get-only properties expose them.
 */
using System.Drawing;

namespace TalreRen.Forms.Implementation.ApplicationService.Media.ImageEditor.Skia
{
    public readonly struct PaintingSettings
    {
        public PaintingSettings(double thickness, Color color)
        {
            this.Thickness = thickness;
            this.Color = color;
        }

        public double Thickness { get; }
        public Color Color { get; }
    }
}
