/*
 * Wraps the single XCT.Init call in an instance method.
 */
namespace Xamarin.CommunityToolkit.Initializer
{
    using Xamarin.CommunityToolkit.Helpers;

    internal sealed class XCTInitCaller
    {
        public void CallInit()
        {
            XCT.Init();
        }
    }
}
