/*
 * Reacts asynchronously when a request to the given resource URI is unauthorized.
 */
using System;
using System.Threading.Tasks;

namespace Presentation.Contract.Handler.Http
{
    public interface IHttpUnauthorizedHandler
    {
        Task HandleAsync(Uri resourceUri);
    }
}
