/*
 * Returns the project context for the current business context by passing the injected business
 * context manager to the project context provider. Nothing is cached here, so every call asks the
 * provider again.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Business.Context.Project;
using Business.Contract.Manager;
using Business.Extension;
using Business.Extension.Context;
using Business.Provider;

namespace Business.Provider
{
    internal class CurrentProjectContextProvider : ICurrentProjectContextProvider
    {
        #region Constructor

        public CurrentProjectContextProvider(
            IBusinessContextManager businessContextManager,
            IProjectContextProvider projectContextProvider)
        {
            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;
        }

        #endregion

        #region private

        private readonly IBusinessContextManager _businessContextManager;
        private readonly IProjectContextProvider _projectContextProvider;

        #endregion

        #region ICurrentProjectContextProvider

        public IProjectContext GetCurrentProjectContext()
        {
            // Whatever the provider returns, including null, is handed back unchanged.
            return _projectContextProvider.GetProjectContext(_businessContextManager);
        }

        #endregion
    }
}
