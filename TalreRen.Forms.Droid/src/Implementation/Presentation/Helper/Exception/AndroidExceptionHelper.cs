/*
 * Gives BaseExceptionHelper Android-specific checks: Java I/O errors that mean a full disk,
 * recognized by their message text, and Java networking exceptions, recognized by their type.
 */
using Presentation.Implementation.Presentation.Helper.Exception;

namespace TalreRen.Forms.Droid.Implementation.Presentation.Helper.Exception
{
    public class AndroidExceptionHelper : BaseExceptionHelper
    {
        protected override bool IsNativeDiskFullException(System.Exception exception)
        {
            if(exception is Java.IO.IOException iOException)
            {
                // The match is a case-sensitive substring test, so different wording or casing
                // such as "Not enough space" returns false, and so does a null message.
                if(iOException.Message?.Contains("not enough space") == true)
                {
                    return true;
                }
            }
            return false;
        }

        protected override bool IsNativeNetworkException(System.Exception exception)
        {
            // Note: this class does not inherit from the one in Apple
            //       (i.e. it does not contain the checks from Apple)
            switch (exception)
            {
                case Java.Net.BindException _:
                case Java.Net.ConnectException _:
                case Java.Net.HttpRetryException _:
                case Java.Net.MalformedURLException _:
                case Java.Net.NoRouteToHostException _:
                case Java.Net.PortUnreachableException _:
                case Java.Net.ProtocolException _:
                case Java.Net.SocketException _:
                case Java.Net.SocketTimeoutException _:
                case Java.Net.UnknownHostException _:
                case Java.Net.UnknownServiceException _:
                case Java.Net.URISyntaxException _:
                    return true;

                default:
                    return false;
            }
        }
    }
}
