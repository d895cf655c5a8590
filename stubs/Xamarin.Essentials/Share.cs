// Stands in for Xamarin.Essentials' Share: there is no other app to share with; the requests made are kept.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static partial class Share
    {
        /// <summary>
        /// The requests made, in order.
        /// </summary>
        public static IList<ShareRequestBase> Requests { get; } = new List<ShareRequestBase>();

        public static Task RequestAsync(ShareTextRequest request) => Keep(request);

        public static Task RequestAsync(ShareFileRequest request) => Keep(request);

        private static Task Keep(ShareRequestBase request)
        {
            lock (Requests)
            {
                Requests.Add(request);
            }
            return Task.CompletedTask;
        }
    }

    public abstract partial class ShareRequestBase
    {
        public string Title { get; set; }
    }

    public partial class ShareTextRequest : ShareRequestBase
    {
        public string Text { get; set; }
    }

    public partial class ShareFileRequest : ShareRequestBase
    {
        public ShareFile File { get; set; }
    }

    public partial class ShareFile
    {
        public ShareFile(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }
}
