namespace Presentation.ViewModel.Common.LocalNavigation
{
    using System;

    using ApplicationService.Contract.Navigation;

    /// <summary>
    /// A screen-local page stack that is navigated like the application's navigation service.
    /// </summary>
    public interface ILocalNavigationComponentWithNavigationService : ILocalNavigationComponent, INavigationService, IDisposable
    {
    }
}
