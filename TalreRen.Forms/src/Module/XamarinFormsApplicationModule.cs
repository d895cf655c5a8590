/*
 * Autofac module that registers the Xamarin.Forms side of the app: the Application object, two app
 * initializers, a decorator for the external camera service, the navigation service, the view
 * activator resolver and the UI style service. The constructor keeps the Application, and Load
 * adds the registrations when the container is built.
 */
using Autofac;
using Common.Extension;
using Presentation.Contract.Initializer;
using TalreRen.Forms.Implementation.ApplicationService.Media.ExternalCamera;
using ApplicationService.Contract.Media.ExternalCamera;
using Xamarin.Forms;

using ApplicationService.Contract.Navigation;
using ApplicationService.Navigation.Resolver;
using ApplicationService.Xamarin.Forms.Navigation;
using Presentation.Contract.Provider;
using TalreRen.Forms.Implementation.ApplicationService.UI;
using TalreRen.Forms.Implementation.Presentation.Initializer;
using ApplicationService.Contract.UI;

namespace TalreRen.Forms.Module
{
    public class XamarinFormsApplicationModule : Autofac.Module
    {
        private readonly Application _application;

        public XamarinFormsApplicationModule(Application application)
        {
            application.AssertNotNull(nameof(application));

            _application = application;
        }

        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            // The Application passed to the constructor becomes resolvable by its own type.
            builder.RegisterInstance(this._application);

            //App Initializer
            builder.RegisterType<InvalidateImageCacheOnMemoryLowAppInitializer>().As<IAppInitializer>().SingleInstance();
            builder.RegisterType<UIUpdateOnCultureChangeAppInitializer>().As<IAppInitializer>().SingleInstance();

            //External camera decorator (it wraps the xamarin forms platform implementation!)
            builder.RegisterDecorator<ExternalCameraServiceDecorator, IExternalCameraService>();

            // One shared instance serves both the master-detail and the general navigation
            // interfaces.
            builder.RegisterType<RGPopupXamarinFormsMasterDetailNavigationService>()
                .As<IMasterDetailNavigationService>()
                .As<INavigationService>()
                .SingleInstance();

            // Registered both under the "platform-specific" name and as the default
            // IViewActivatorResolver.
            builder.RegisterType<IOCContainerViewActivatorResolver>()
       .Named<IViewActivatorResolver>("platform-specific")
       .As<IViewActivatorResolver>()
       .SingleInstance();

            //Register IApplicationUIStyleService
            builder.Register(c => XamarinFormsApplicationUIStyleService.Instance)
       .Named<IApplicationUIStyleService>("platform-specific")
       .As<IApplicationUIStyleService>()
       .SingleInstance();
        }
    }
}
