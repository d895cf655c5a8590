/*
 * Document persister whose project context is resolved through the project-context provider from
 * the business context manager. The other dependencies are handed to the base persister.
 */
using Business.Context.Project;
using Business.Resource;
using Common.Contract;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Business.Contract.Manager;
using Business.Contract.Model.Document;
using Business.Extension.Context;
using Common.Extension;

namespace Business.Manager.Document
{
    internal class DocumentPersister : BaseDocumentPersister
    {
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IProjectContextProvider _projectContextProvider;

        public DocumentPersister(ILogger logger, IEntityResourceIdentifier entityResourceIdentifier, IRealmEntityResourceIdentifier realmEntityResourceIdentifier, IEnumConverter<FileFormatType> fileFormatTypeConverter, IBusinessContextManager businessContextManager, IProjectContextProvider projectContextProvider) : base(logger, entityResourceIdentifier, realmEntityResourceIdentifier, fileFormatTypeConverter)
        {
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));

            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;
        }

        /// <summary>
        /// The provider is asked on every read rather than once at construction, so each read
        /// passes the manager as it stands at that moment. SpecificProjectContextDocumentPersister
        /// instead keeps one fixed context.
        /// </summary>
        protected override IProjectContext ProjectContext => _projectContextProvider.GetProjectContext(_businessContextManager);
    }
}
