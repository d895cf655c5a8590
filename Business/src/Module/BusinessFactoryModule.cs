/*
 * Registers the field-history metadata factories for forms and issues, each behind its contract
 * interface as a single container-wide instance.
 */
using Autofac;

namespace Business.Module
{
    internal class BusinessFactoryModule : global::Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // SingleInstance means every resolve of the interface shares this one factory object
            // for the container's lifetime.
            builder.RegisterType<Factory.Form.Field.History.MetaData.FormFieldHistoryMetaDataFactory>()
                .As<Contract.Factory.Form.Field.History.MetaData.IFormFieldHistoryMetaDataFactory>().SingleInstance();
            
            builder.RegisterType<Factory.Issue.Field.History.MetaData.IssueFieldHistoryMetaDataFactory>()
                .As<Contract.Factory.Issue.Field.History.MetaData.IIssueFieldHistoryMetaDataFactory>().SingleInstance();
        }
    }
}
