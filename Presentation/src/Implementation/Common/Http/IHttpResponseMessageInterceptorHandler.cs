/*
 * Because TryHandleAsync has an out parameter, implementations cannot be declared async and must
 * assign outputMessage before the task is returned.
 */
namespace Presentation.Implementation.Common.Http
{
    using System.Net.Http;
    using System.Threading.Tasks;

    internal interface IHttpResponseMessageInterceptorHandler
    {
        Task<bool> TryHandleAsync(HttpResponseMessage inputMessage, out HttpResponseMessage outputMessage);
    }
}
