/*
 * Registers the business context manager, the two document managers and the document persisters.
 * It also builds a factory that creates a project-specific persister for a given project context
 * while exposing it only as IDocumentPersister.
 */
using System;
using Autofac;
using Business.Context.Project;
using Business.Manager;
using Business.Manager.Document;

namespace Business.Module
{
    internal class BusinessManagerModule : global::Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<BusinessContextManager>().As<Contract.Manager.IBusinessContextManager>().SingleInstance();
            
            // One shared instance serves both the generic document-manager interface and its
            // specific interface; the linked-document manager on the next line is wired the same
            // way.
            builder.RegisterType<DocumentRepositoryDocumentManager>().As<Contract.Manager.Document.IDocumentManager<Contract.Model.Document.IDocumentFromRepository>>().As<Contract.Manager.Document.IDocumentRepositoryDocumentManager>().SingleInstance();
            builder.RegisterType<LinkedDocumentDocumentManager>().As<Contract.Manager.Document.IDocumentManager<Contract.Model.Document.ILinkedDocument>>().As<Contract.Manager.Document.ILinkedDocumentDocumentManager>().SingleInstance();
            
            builder.RegisterType<DocumentPersister>().As<IDocumentPersister>().SingleInstance();
            // This is left at Autofac's default of a new instance per resolve, so each call of the
            // factory below builds a separate persister.
            builder.RegisterType<SpecificProjectContextDocumentPersister>();
            
            builder.Register<Func<IProjectContext, IDocumentPersister>>(c =>
            {
                // Autofac supplies this Func automatically and passes the IProjectContext argument
                // to the persister's constructor as a typed parameter.
                var factory = c.Resolve<Func<IProjectContext, SpecificProjectContextDocumentPersister>>();
                // Wrapping the delegate narrows its return type, so callers depend only on
                // IDocumentPersister while plain resolves of IDocumentPersister still get the
                // DocumentPersister singleton.
                return (projectContext) => factory(projectContext);
            }).As<Func<IProjectContext, IDocumentPersister>>();
        }
    }
}
