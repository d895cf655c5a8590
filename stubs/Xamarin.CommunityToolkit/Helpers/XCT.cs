// Stands in for Xamarin.CommunityToolkit's XCT start call.
namespace Xamarin.CommunityToolkit.Helpers
{
    /// <summary>
    /// The toolkit's start call; nothing needs starting here.
    /// </summary>
    public static class XCT
    {
        public static void Init()
        {
        }
    }
}
