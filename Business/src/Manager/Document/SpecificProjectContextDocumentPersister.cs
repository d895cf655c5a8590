/*
 * Document persister bound to one project context given at construction, which it returns on every
 * access instead of resolving the current one. The other dependencies go to the base persister.
 */
using Business.Resource;
using Common.Contract;
using Common.Contract.Converter;
using Business.Context.Project;
using Common.Contract.Logger;
using Common.Extension;

namespace Business.Manager.Document
{
    internal class SpecificProjectContextDocumentPersister : BaseDocumentPersister
    {
        private readonly IProjectContext _projectContext;

        public SpecificProjectContextDocumentPersister(ILogger logger, IEntityResourceIdentifier entityResourceIdentifier, IRealmEntityResourceIdentifier realmEntityResourceIdentifier, IEnumConverter<FileFormatType> fileFormatTypeConverter, IProjectContext projectContext) : base(logger, entityResourceIdentifier, realmEntityResourceIdentifier, fileFormatTypeConverter)
        {
            projectContext.AssertNotNull(nameof(projectContext));

            _projectContext = projectContext;
        }

        /// <summary>
        /// Always the constructor's context, so a later change of current user or project does not
        /// affect this instance.
        /// </summary>
        protected override IProjectContext ProjectContext => _projectContext;
    }
}
