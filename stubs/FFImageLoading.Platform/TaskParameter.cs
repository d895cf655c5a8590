// Stands in for FFImageLoading's Android loading: ImageService.LoadFile gives the work of loading a file, with its
// error callback and data resolver; Into an image view reads the file and shows it there (as a drawable of its
// path), or tells the error callback it can't be read.
using System;
using FFImageLoading.Work;

namespace FFImageLoading
{
    public static class ImageServicePlatformExtensions
    {
        public static TaskParameter LoadFile(this ImageService imageService, string filepath) => new TaskParameter(filepath);
    }

    /// <summary>
    /// An image loaded from a file, by its path.
    /// </summary>
    public class FileDrawable : Android.Graphics.Drawables.Drawable
    {
        public FileDrawable(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }

    public static class TaskParameterPlatformExtensions
    {
        public static void Into(this TaskParameter parameters, Android.Widget.ImageView imageView)
        {
            try
            {
                System.IO.File.ReadAllBytes(parameters.Path);
                imageView.SetImageDrawable(new FileDrawable(parameters.Path));
            }
            catch (Exception e)
            {
                parameters.OnError?.Invoke(e);
            }
        }
    }
}

namespace FFImageLoading.Work
{
    public interface IDataResolver
    {
    }

    public class TaskParameter
    {
        public TaskParameter(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Action<Exception> OnError { get; private set; }

        public IDataResolver CustomDataResolver { get; private set; }

        public TaskParameter Error(Action<Exception> action)
        {
            OnError = action;
            return this;
        }

        public TaskParameter WithCustomDataResolver(IDataResolver resolver)
        {
            CustomDataResolver = resolver;
            return this;
        }
    }
}

namespace FFImageLoading.Svg.Platform
{
    /// <summary>
    /// Reads SVG files at the size it is given.
    /// </summary>
    public class SvgDataResolver : FFImageLoading.Work.IDataResolver
    {
        public SvgDataResolver(int vectorWidth, int vectorHeight, bool useDipUnits)
        {
            VectorWidth = vectorWidth;
            VectorHeight = vectorHeight;
            UseDipUnits = useDipUnits;
        }

        public int VectorWidth { get; }

        public int VectorHeight { get; }

        public bool UseDipUnits { get; }
    }
}
