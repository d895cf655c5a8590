/*
 * Registers device-facing application services with Autofac: version comparison, secure storage,
 * version tracking, enum converters, and decorator chains around AR measurement, dialog,
 * geolocation, NFC, camera, document, barcode and media library services. Autofac applies
 * decorators of one service in registration order, so the last one registered is the outermost and
 * runs first on each call. Permission-check decorators are first registered as concrete types with
 * their strategies fixed as typed parameters, then wrapped in by lambdas that pass the inner
 * instance. The external camera service is built from an OSC discovery chain whose address comes
 * from GetExternalCameraBaseUri and whose HTTP controllers come from CreateOSCController.
 */
using ApplicationService.Application;
using ApplicationService.Contract.AR;
using ApplicationService.Contract.Application;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Geolocation;
using ApplicationService.Contract.Media;
using ApplicationService.Contract.Media.ExternalCamera;
using ApplicationService.Contract.Media.NFC;
using ApplicationService.Contract.Storage;
using ApplicationService.Contract.VersionTracking;
using ApplicationService.DataInput;
using ApplicationService.Media;
using ApplicationService.Media.ExternalCamera;
using ApplicationService.Media.ExternalCamera.OSC;
using ApplicationService.Storage;
using ApplicationService.VersionTracking;
using Autofac;
using Common.Contract.Converter;
using Presentation.Implementation.ApplicationService;
using Presentation.Implementation.ApplicationService.AR;
using Presentation.Implementation.ApplicationService.Device;
using Presentation.Implementation.ApplicationService.Dialog;
using Presentation.Implementation.ApplicationService.Geolocation;
using Presentation.Implementation.ApplicationService.Media;
using Presentation.Implementation.ApplicationService.Media.NFC;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using IDeviceInfoService = ApplicationService.Contract.Device.IDeviceInfoService;
using DeviceType = ApplicationService.Contract.Device.DeviceType;
using Platform = ApplicationService.Contract.Device.Platform;
using Idiom = ApplicationService.Contract.Device.Idiom;

namespace Presentation.Module
{
    public class ApplicationServiceModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            builder
                .RegisterType<ApplicationVersionComparer>()
                .As<IApplicationVersionComparer>()
                .SingleInstance();

            builder.RegisterDecorator<DisclaimerARMeasurementServiceDecorator, IARMeasurementService>();

            builder
                .RegisterType<PlatformEnumConverter>()
                .As<IEnumConverter<Platform>>()
                .SingleInstance();

            builder
                .RegisterType<IdiomEnumConverter>()
                .As<IEnumConverter<Idiom>>()
                .SingleInstance();

            builder
                .RegisterType<DeviceTypeEnumConverter>()
                .As<IEnumConverter<DeviceType>>()
                .SingleInstance();

            builder.RegisterDecorator<EventLoggerDialogServiceDecorator, IDialogService>();

            // Registered as its own type so the decorator lambda below can resolve it; the three
            // typed parameters fill the strategy constructor arguments, and here permission is
            // asked once and a refusal is handled silently, unlike the camera and scanning checks.
            builder
                .RegisterType<PermissionCheckGeolocationServiceDecorator>()
                .WithParameters(new TypedParameter[]
                {
                    TypedParameter.From(PermissionRequestStrategy.Once),
                    TypedParameter.From(PermissionHandlingStrategy.Silent),
                    TypedParameter.From(PermissionNotGrantedResultStrategy.Default)
                })
                .SingleInstance();

            // The wrapped geolocation service reaches the decorator's constructor as a typed
            // parameter; since the decorator is a single instance, it wraps whatever inner
            // instance is passed on its first resolution.
            builder.RegisterDecorator<IGeolocationService>((context, parameters, instance) =>
                context.Resolve<PermissionCheckGeolocationServiceDecorator>(TypedParameter.From(instance)));
            builder.RegisterDecorator<IsEnabledNFCScanningServiceDecorator, INFCScanningService>();

            // The outer lambda runs once because the service is a single instance, but the base
            // address is only computed when the factory adapter invokes its inner lambda, not at
            // container build time.
            builder
                .Register<ExternalCameraService>(c =>
                {
                    return new ExternalCameraService(new IExternalCameraDiscoveryService[]
                    {
                        new FactoryExternalCameraDiscoveryServiceAdapter(() => new SingleExternalCameraDiscoveryServiceAdapter(new OSCSingleExternalCameraDiscoveryService(
                            GetExternalCameraBaseUri(),
                            CreateOSCController)))
                    });
                })
                .As<IExternalCameraService>()
                .SingleInstance();

            // These two camera decorators are registered as self only, so they are reached solely
            // through the decorator lambdas below and not as ICameraService directly.
            builder.RegisterType<ExifRotateCameraServiceDecorator>();

            builder.RegisterType<ApplySettingsCameraServiceDecorator>();

            // Unlike the geolocation check, this one is not a single instance and asks for
            // permission on every call, offering a redirection to the app settings when refused.
            builder
                .RegisterType<PermissionCheckCameraServiceDecorator>()
                .WithParameters(new TypedParameter[]
                {
                    TypedParameter.From(PermissionRequestStrategy.Always),
                    TypedParameter.From(PermissionHandlingStrategy.PromptAppSettingsRedirection),
                    TypedParameter.From(PermissionNotGrantedResultStrategy.Default)
                });

            // Order matters: EXIF rotation is innermost, settings application wraps it, and the
            // permission check is outermost, so permission is verified before settings are applied
            // or the image is rotated.
            builder.RegisterDecorator<ICameraService>((context, parameters, instance) =>
                context.Resolve<ExifRotateCameraServiceDecorator>(TypedParameter.From(instance)));
            builder.RegisterDecorator<ICameraService>((context, parameters, instance) =>
                context.Resolve<ApplySettingsCameraServiceDecorator>(TypedParameter.From(instance)));
            builder.RegisterDecorator<ICameraService>((context, parameters, instance) =>
                context.Resolve<PermissionCheckCameraServiceDecorator>(TypedParameter.From(instance)));

            builder.RegisterType<TempFileCameraServiceDecorator>()
                .As<ITempFileCameraService>();

            builder
                .RegisterType<PermissionCheckDocumentScanningServiceDecorator>()
                .WithParameters(new TypedParameter[]
                {
                    TypedParameter.From(PermissionRequestStrategy.Always),
                    TypedParameter.From(PermissionHandlingStrategy.PromptAppSettingsRedirection),
                    TypedParameter.From(PermissionNotGrantedResultStrategy.Default)
                });

            builder.RegisterDecorator<IDocumentScanningService>((context, parameters, instance) =>
                context.Resolve<PermissionCheckDocumentScanningServiceDecorator>(TypedParameter.From(instance)));

            builder.RegisterType<TempFileDocumentScanningService>()
                .As<ITempFileDocumentScanningService>();

            builder
                .RegisterType<PermissionCheckBarcodeScanningServiceDecorator>()
                .WithParameters(new TypedParameter[]
                {
                    TypedParameter.From(PermissionRequestStrategy.Always),
                    TypedParameter.From(PermissionHandlingStrategy.PromptAppSettingsRedirection),
                    TypedParameter.From(PermissionNotGrantedResultStrategy.Default)
                })
                .SingleInstance();

            // The normalizer is registered after the permission check, so it is the outer layer
            // and sees the code only after the permission-checked scan has returned.
            builder.RegisterDecorator<IBarcodeScanningService>((context, parameters, instance) =>
                context.Resolve<PermissionCheckBarcodeScanningServiceDecorator>(TypedParameter.From(instance)));
            builder.RegisterDecorator<BarcodeScanningServiceCodeNormalizerDecorator, IBarcodeScanningService>();

            // A single instance, so the first wrapped media library service it receives is the one
            // it keeps.
            builder.RegisterType<ExifRotateMediaLibraryServiceDecorator>()
                .SingleInstance();
            builder.RegisterDecorator<IMediaLibraryService>((context, parameters, instance) =>
                context.Resolve<ExifRotateMediaLibraryServiceDecorator>(TypedParameter.From(instance)));
            builder.RegisterType<TempFileMediaLibraryServiceDecorator>()
                .As<ITempFileMediaLibraryService>();

            builder.RegisterType<TempFileSignatureInputServiceDecorator>()
                .As<ITempFileSignatureInputService>();

            builder
                .RegisterType<SecureStorageService>()
                .As<ISecureStorageService>()
                .SingleInstance();

            builder
                .RegisterType<VersionTrackingService>()
                .As<IVersionTrackingService>()
                .SingleInstance();
        }

        /// <summary>
        /// Returns a controller that gets a factory rather than a client; each time the factory is
        /// invoked it creates a new HttpClient whose base address is the given camera address, so
        /// relative requests resolve against it.
        /// </summary>
        private static IOSCController CreateOSCController(Uri uri)
        {
            return new OSCRestApiController(() =>
            {
                var httpClient = new HttpClient();
                httpClient.BaseAddress = uri;

                return httpClient;
            });
        }

        /// <summary>
        /// Picks the camera address in three steps: an environment setting, then the first gateway
        /// found on an active, non-loopback network interface, then a fixed fallback address.
        /// </summary>
        private static Uri GetExternalCameraBaseUri()
        {
            // Where the device reaches no camera's Wi-Fi (this machine), the setting names the gateway the camera
            // answers at (an address and port).
            if (Environment.GetEnvironmentVariable("PROGRAM_CAMERA_GATEWAY") is { } gateway)
                return new Uri($"http://{gateway}");

            // Any exception while listing interfaces or their properties is swallowed, so a
            // failure here falls through to the fixed fallback rather than failing container
            // resolution.
            try
            {
                // Interfaces are taken in the order the system reports them, so with several
                // active interfaces the first gateway of the first one that has any is chosen.
                IPAddress ipAddress = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.OperationalStatus == OperationalStatus.Up)
                    .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .SelectMany(n => n.GetIPProperties()?.GatewayAddresses)
                    .Select(g => g?.Address)
                    .Where(a => a != null)
                    .FirstOrDefault();

                if (ipAddress != null)
                    return new Uri($"http://{ipAddress.ToString()}");
            }
            catch
            {
                // nop
            }

            return new Uri("http://192.168.1.1");
        }
    }
}
