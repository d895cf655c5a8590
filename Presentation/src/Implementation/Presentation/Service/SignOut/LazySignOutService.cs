/*
 * Delays building the real sign-out service until the first sign-out, because Lazy creates it on
 * the first read of Value; every call is then forwarded to it.
 */
using System;
using System.Threading.Tasks;
using Common.Extension;
using Presentation.Contract.Service.SignOut;

namespace Presentation.Implementation.Presentation.Service.SignOut
{
  public class LazySignOutService : ISignOutService
  {
        private readonly Lazy<ISignOutService> _lazyInnerService;

    public LazySignOutService(Lazy<ISignOutService> lazyInnerService)
    {
      lazyInnerService.AssertNotNull(nameof(lazyInnerService));
      _lazyInnerService = lazyInnerService;
    }
    
    public Task SignOutAsync()
    {
      return _lazyInnerService.Value.SignOutAsync();
    }
  }
}
