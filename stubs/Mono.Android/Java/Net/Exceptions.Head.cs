// Stands in for the Java.Net exceptions the head tells network errors by (nothing here throws them).
namespace Java.Net
{
    public partial class SocketException : Java.IO.IOException
    {
    }

    public partial class BindException : SocketException
    {
    }

    public partial class ConnectException : SocketException
    {
    }

    public partial class NoRouteToHostException : SocketException
    {
    }

    public partial class PortUnreachableException : SocketException
    {
    }

    public partial class SocketTimeoutException : Java.IO.IOException
    {
    }

    public partial class HttpRetryException : Java.IO.IOException
    {
    }

    public partial class MalformedURLException : Java.IO.IOException
    {
    }

    public partial class ProtocolException : Java.IO.IOException
    {
    }

    public partial class UnknownHostException : Java.IO.IOException
    {
    }

    public partial class UnknownServiceException : Java.IO.IOException
    {
    }

    public partial class URISyntaxException : Java.Lang.Exception
    {
    }
}
