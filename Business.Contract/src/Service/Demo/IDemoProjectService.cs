/*
 * Requests a demo account and returns its company URL, user and project details.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Business.Contract.Service.Demo
{
    public interface IDemoProjectService
    {
        Task<IDemoRequestResult> RequestDemoAccountAsync(DemoRequest request, CancellationToken? cancellationToken = null);
    }
}
