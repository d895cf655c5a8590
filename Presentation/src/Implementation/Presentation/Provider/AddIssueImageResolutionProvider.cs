/*
 * Offers a fixed, read-only list of five image resolutions, from 640x480 up to 1600x1200, and uses
 * the first of them as the default size.
 */
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

namespace Presentation.Implementation.Presentation.Provider
{
    public class AddIssueImageResolutionProvider
    {

        private readonly ReadOnlyObservableCollection<Size> _imageSizes;

        public AddIssueImageResolutionProvider()
        {
            var sizes = new ObservableCollection<Size>
            {
                new Size(640, 480),
                new Size(800, 600),
                new Size(1024, 768),
                new Size(1280, 1024),
                new Size(1600, 1200)
            };
            // The read-only wrapper lets callers observe the list but not add, remove or reorder
            // sizes.
            _imageSizes = new ReadOnlyObservableCollection<Size>(sizes);
        }
        
        public ReadOnlyObservableCollection<Size> ImageSizes => _imageSizes;

        /// <summary>
        /// First() returns 640x480, so putting another size first would change the default.
        /// </summary>
        public Size DefaultImageSize => _imageSizes.First();
    }
}
