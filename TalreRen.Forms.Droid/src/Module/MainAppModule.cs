using Autofac;

namespace TalreRen.Forms.Droid.Module
{
    /// <summary>
    /// Registers the running application object, which the services tied to the application
    /// (barcode scanning, media library) are made with.
    /// </summary>
    public class MainAppModule : Autofac.Module
    {
        private readonly Android.App.Application _application;

        public MainAppModule(Android.App.Application application)
        {
            _application = application;
        }

        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            builder.RegisterInstance(_application)
                   .As<Android.App.Application>()
                   .ExternallyOwned();
        }
    }
}
