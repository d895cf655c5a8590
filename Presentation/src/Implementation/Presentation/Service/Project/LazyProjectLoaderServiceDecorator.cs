/*
 * Forwards project loading to an inner loader that the Lazy wrapper creates on the first
 * LoadProjectAsync call, so building this decorator does not build the inner service.
 */
using System;
using System.Threading.Tasks;
using Business.Contract.Model.Project;
using Presentation.Contract.Service.Project;

namespace Presentation.Implementation.Presentation.Service.Project
{
    public class LazyProjectLoaderServiceDecorator : IProjectLoaderService
    {
        private readonly Lazy<IProjectLoaderService> _lazyProjectLoaderService;

        public LazyProjectLoaderServiceDecorator(Lazy<IProjectLoaderService> lazyProjectLoaderService)
        {
            _lazyProjectLoaderService = lazyProjectLoaderService;
        }

        public Task LoadProjectAsync(IProject project)
        {
            return _lazyProjectLoaderService.Value.LoadProjectAsync(project);
        }
    }
}
