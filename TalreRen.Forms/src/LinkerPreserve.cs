using Xamarin.Forms.Internals;

namespace TalreRen.Forms
{ 
    /// <summary>
    /// AllMembers keeps this class and its members from being removed by the linker.
    /// </summary>
    [Preserve(AllMembers = true)]
    public static class LinkerPreserve
    {
        public static void DoNotLink()
        {
            // Its only purpose is to preserve all namespaces, so that the package won't get shipped out, because
            //        usually only referenced assemblies will be shipped out. 
        }
    }
}
