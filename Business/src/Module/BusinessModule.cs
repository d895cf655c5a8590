/*
 * Top-level business-layer module: it registers each business submodule into one container builder
 * and creates one Unit subject that is shared between the entity module and the project-service
 * module.
 */
using System.Reactive;
using System.Reactive.Subjects;
using Autofac;
using Core.Sync;

namespace Business.Module
{
    public class BusinessModule : global::Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // Created once per Load, so both modules that receive it hold the same subject; a
            // value pushed into it is seen by subscribers from either side.
            var edgeServicesChangedSubject = new Subject<Unit>();
            
            // Order can matter: when two modules register the same service, Autofac makes the
            // later registration the default.
            builder.RegisterModule(
                new BusinessContextModule());

            builder.RegisterModule(new BusinessEntityModule(edgeServicesChangedSubject));

            builder.RegisterModule(new BusinessProjectServiceModule(edgeServicesChangedSubject));
            
            builder.RegisterModule(new BusinessServiceModule());
            
            builder.RegisterModule(new BusinessFactoryModule());
            
            builder.RegisterModule(new BusinessManagerModule());
            
            builder.RegisterModule(new BusinessPermissionModule());
            
            builder.RegisterModule(new BusinessAutomationRuleModule());
            
            builder.RegisterModule(new BusinessAutomationDaemonModule());
        }
    }
}
