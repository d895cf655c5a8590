// Stands in for Android.Content.Res.AssetManager and Context.Assets: an asset is a file a part ships as an
// embedded resource named Assets/<path>; one no part ships is not found.
namespace Android.Content.Res
{
    public partial class AssetManager : Java.Lang.Object
    {
        public System.IO.Stream Open(string fileName) =>
            Resources.OpenShipped("Assets/" + fileName) ?? throw new Java.IO.FileNotFoundException(fileName);
    }
}

namespace Android.Content
{
    public partial class Context
    {
        private static readonly Android.Content.Res.AssetManager _assets = new Android.Content.Res.AssetManager();

        public virtual Android.Content.Res.AssetManager Assets => _assets;
    }
}
