using System;

namespace ApplicationService.Contract.Navigation
{
    /// <summary>
    /// A view model the navigation services can show; they dispose the ones they own.
    /// </summary>
    public interface INavigableViewModel : IDisposable
    {
    }
}
