/*
 * Base for OSC endpoint services, translating Refit HTTP failures into OSC-specific exceptions
 * that carry the error message and code parsed from the response body.
 */
namespace ApplicationService.Media.ExternalCamera.OSC
{
    using System;
    using static OSCRestApiController;
    using Refit;

    public abstract class BaseOSCEndpointService
    {
        protected Exception Intercept(Exception e)
        {
            if (e is ApiException apiException)
            {
                // Status codes of 500 and above become server-side exceptions; this is checked
                // first so they never fall into the 4xx branch.
                if ((int) apiException.StatusCode >= 500)
                {
                    var errorJson = ReadError(apiException.Content);
                    return new OSCServerSideException(errorJson?.Error?.Message, e, errorJson?.Error?.Code);
                }

                // Status codes 400–499 become client-side exceptions; any other status, and any
                // non-API exception, is returned unchanged.
                if ((int) apiException.StatusCode >= 400)
                {
                    var errorJson = ReadError(apiException.Content);
                    return new OSCClientSideException(errorJson?.Error?.Message, e, errorJson?.Error?.Code);
                }
            }

            return e;
        }
    }
}
