/*
 * Registers the business-layer delegates that the business module consumes as singletons, then
 * loads that module itself. The synchronization session manager delegate gets two metadata
 * providers, matched to its constructor by parameter name and built from lists of collectors. It
 * also registers the access token refresh objects and a device-info factory built from the device
 * service and the enum converters that ApplicationServiceModule registers.
 */
using ApplicationService.Contract.Device;
using Autofac;
using Autofac.Core;
using Business.Delegate;
using Business.Module;
using Common.Contract.Converter;
using Common.Http.Auth;
using Business.Contract.Model.Device;
using Presentation.Contract.Provider;
using Presentation.Implementation.Business.Delegate;
using System;
using System.Collections.Generic;
using Presentation.Implementation.Presentation.Provider.MetaData;
using Presentation.Implementation.Business;
using Business.Contract.Service.Authentication;
using Presentation.Implementation.Presentation.Provider;
using Business.Contract.Service.Resource;

namespace Presentation.Module
{
    public class BusinessModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            builder
                .RegisterType<BusinessApplicationInfoDelegate>()
                .As<IBusinessApplicationInfoDelegate>()
                .SingleInstance();

            builder
                .RegisterType<BusinessAppPreferencesServiceDelegate>()
                .As<IBusinessAppPreferencesServiceDelegate>()
                .SingleInstance();

            builder
                .RegisterType<BusinessAppPrivateFolderPathProviderDelegate>()
                .As<IBusinessAppPrivateDirectoryPathProviderDelegate>()
                .SingleInstance();

            builder
                .RegisterType<BusinessContentEncryptionConfigurationDelegate>()
                .As<IBusinessContentEncryptionConfigurationDelegate>()
                .SingleInstance();

            builder
                .RegisterType<BusinessFilePathDelegate>()
                .As<IBusinessFilePathDelegate>()
                .SingleInstance();

            // Both providers are matched by parameter type and exact parameter name, so renaming
            // either constructor parameter makes the match fail silently and Autofac falls back to
            // its normal resolution for that argument.
            builder
                .RegisterType<BusinessSynchronizationSessionManagerDelegate>()
                .WithParameter(new ResolvedParameter(
                    (p, c) => p.ParameterType == typeof(IAppMetaDataProvider) && p.Name == "synchronizationSessionMetaDataProvider",
                    (p, c) =>
                        c.Resolve<AppMetaDataProvider>(TypedParameter.From<IEnumerable<IMetaDataCollector>>(new IMetaDataCollector[]
                        {
                            c.Resolve<AppVersionMetaDataCollector>(),
                            c.Resolve<AppBuildCodeMetaDataCollector>(),
                            c.Resolve<DeviceInfoMetaDataCollector>(),
                            c.Resolve<DeviceMemoryInfoMetaDataCollector>(),
                            c.Resolve<DeviceStorageInfoMetaDataCollector>(),
                            c.Resolve<ConnectivityMetaDataCollector>(),
                        }))
                    ))
                .WithParameter(new ResolvedParameter(
                    (p, c) => p.ParameterType == typeof(IAppMetaDataProvider) && p.Name == "synchronizationSessionAttemptMetaDataProvider",
                    (p, c) =>
                        c.Resolve<AppMetaDataProvider>(TypedParameter.From<IEnumerable<IMetaDataCollector>>(new IMetaDataCollector[]
                        {
                            c.Resolve<AppVersionMetaDataCollector>(),
                            c.Resolve<AppBuildCodeMetaDataCollector>(),
                            c.Resolve<DeviceInfoMetaDataCollector>(),
                            c.Resolve<DeviceMemoryInfoMetaDataCollector>(),
                            c.Resolve<DeviceStorageInfoMetaDataCollector>(),
                            c.Resolve<ConnectivityMetaDataCollector>(),
                            c.Resolve<FeaturePreviewConfigurationMetaDataCollector>(),
                        }))
                    ))
                .As<IBusinessSynchronizationSessionManagerDelegate>()
                .SingleInstance();

            builder
                .RegisterType<BusinessVersionTrackingServiceDelegate>()
                .As<IBusinessVersionTrackingServiceDelegate>()
                .SingleInstance();

            builder.RegisterType<HardwareBasedDeviceSignatureService>()
                .As<IHardwareBasedDeviceSignatureService>()
                .SingleInstance();

            builder
                .RegisterType<BusinessErrorTrackingDelegate>()
                .As<IBusinessErrorTrackingDelegate>()
                .SingleInstance();

            // Loaded after the delegate registrations above; those delegates are the interfaces it
            // consumes.
            builder.RegisterModule<Business.Module.BusinessModule>();

            builder.RegisterType<RefreshAccessToken>()
                .SingleInstance();

            // The factory is built from a member of the single RefreshAccessToken instance, so
            // both registrations share the same refresh state.
            builder.Register(c => new RefreshAccessTokenTaskFactory(c.Resolve<RefreshAccessToken>().RefreshAccessTokenTaskFactory))
                .AsSelf()
                .SingleInstance();

            // The service and converters are resolved once, when this single-instance factory is
            // first built; each call of the returned function reads the device properties again
            // and turns the three enum values into strings through the converters.
            builder.Register<Func<DeviceInfo>>(c =>
                {
                    var deviceInfoService = c.Resolve<IDeviceInfoService>();
                    var deviceTypeEnumConverter = c.Resolve<IEnumConverter<DeviceType>>();
                    var idiomEnumConverter = c.Resolve<IEnumConverter<Idiom>>();
                    var platformEnumConverter = c.Resolve<IEnumConverter<ApplicationService.Contract.Device.Platform>>();

                    return () => new DeviceInfo
                    {
                        Device = deviceInfoService.Model,
                        Version = deviceInfoService.OsVersion,
                        DeviceName = deviceInfoService.Name,
                        DeviceType = deviceTypeEnumConverter.ToString(deviceInfoService.Type),
                        Idiom = idiomEnumConverter.ToString(deviceInfoService.Idiom),
                        Manufacturer = deviceInfoService.Manufacturer,
                        Platform = platformEnumConverter.ToString(deviceInfoService.Platform)
                    };
                }
            )
              .AsSelf()
              .SingleInstance();

            builder
                .RegisterType<FileResourceService>()
                .As<IResourceService>()
                .SingleInstance();
        }
    }
}
