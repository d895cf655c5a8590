// Stands in for Xamarin.Android.Net.AndroidClientHandler (the HTTP handler over Android's network stack, in
// Mono.Android): the host's own HTTP handler.
using System.Net.Http;

namespace Xamarin.Android.Net
{
    public partial class AndroidClientHandler : HttpClientHandler
    {
    }
}
