/*
 * Builds the business, common, logger, HTTP and application-service modules into an Autofac
 * container, with `PlatformModule` supplying the platform services. `PlatformModule` registers a
 * real log folder and a Moq mock for each other service. Tests resolve business services from the
 * container and check percentage-complete rules, where app resources are stored on disk, and the
 * round trip of scanning metadata. `Build` accepts extra registrations for a test.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using ApplicationService.Contract.Device;
using Autofac;
using Business.Contract.Extension.Model.Common.Field.History.MetaData;
using Business.Contract.Factory.Issue.Field.History.MetaData;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Service.Authentication;
using Business.Contract.Service.Resource;
using Business.Contract.Service.Form;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Process;
using Business.Contract.Service.Project;
using Business.Contract.Service.Project.Synchronization;
using Business.Model.EntityConverter.Issue.Field.MetaData;
using Business.Service.ItemPercentageComplete;
using Common.Contract;
using Common.Http.Contract.Handler;
using Moq;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Handler.Http;
using Presentation.Contract.Helper;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;
using Presentation.Helper;
using Presentation.Module;
using Xunit;

namespace Program.Tests.Business.Module
{
    /// <summary>
    /// The app-side business module, with its sibling modules and what the platform supplies,
    /// gives the presentation layer its business services.
    /// </summary>
    public class BusinessModuleTests
    {
        /// <summary>
        /// What the Android head (and the presentation module, not built yet) registers that the
        /// business services need.
        /// </summary>
        private class PlatformModule : Autofac.Module
        {
            /// <summary>
            /// Only the log folder is real. Every other listed interface gets the `Object` of a
            /// default `Mock&lt;T&gt;`, made by reflection and registered as that interface, so it
            /// returns default values.
            /// </summary>
            protected override void Load(ContainerBuilder builder)
            {
                builder.RegisterInstance(new LogDirectory()).As<ILogDirectoryPathProvider>();
                foreach (var service in new[]
                {
                    typeof(IFeatureFlagProvider), typeof(IFileStorageHelper), typeof(IHttpMessageHandlerFactory),
                    typeof(IConstantProvider), typeof(IConfigurationManager), typeof(IErrorTracker),
                    typeof(IFeaturePreviewConfigurationManager), typeof(IHttpUnauthorizedHandler), typeof(IDeviceInfoService),
                    typeof(global::ApplicationService.Contract.Authentication.IHardwareBasedDeviceSignatureService)
                })
                    builder.RegisterInstance(((Mock)Activator.CreateInstance(typeof(Mock<>).MakeGenericType(service))).Object).As(service);
            }
        }

        private class LogDirectory : ILogDirectoryPathProvider
        {
            /// <summary>
            /// Creates the folder when it is missing and returns its full path on each call.
            /// </summary>
            public string GetLogDirectoryPath() =>
                Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), nameof(BusinessModuleTests))).FullName;
        }

        private static IContainer Build(Action<ContainerBuilder> platform = null)
        {
            var builder = new ContainerBuilder();
            foreach (var module in new Autofac.Module[] { new BusinessModule(), new CommonModule(), new CommonLoggerModule(), new CommonHttpModule(), new ApplicationServiceModule(), new PlatformModule() })
                builder.RegisterModule(module);
            // Runs after every module, so a test's own registrations override those from the
            // modules; in Autofac the last registration becomes the default.
            platform?.Invoke(builder);
            return builder.Build();
        }

        /// <summary>
        /// Fields count towards an item's percentage complete by their content type: a filled text
        /// field counts in full, an empty number field not at all.
        /// </summary>
        [Fact]
        public void FieldsCountTowardsPercentageCompleteByContentType()
        {
            using var container = Build();
            var formEvaluator = container.Resolve<IItemFieldHistoryPercentageCompleteEvaluator<IFormFieldTemplate, IFormFieldHistory>>();
            var issueEvaluator = container.Resolve<IItemFieldHistoryPercentageCompleteEvaluator<IIssueFieldTemplate, IIssueFieldHistory>>();

            // A text field with content counts 100.
            Assert.Equal(100, formEvaluator.EvaluatePercentageComplete(
                Mock.Of<IFormFieldTemplate>(t => t.ContentType == FormFieldTemplateContentType.Text), Mock.Of<IFormFieldHistory>(h => h.RawValue == "done")));
            // An integer field with an empty raw value counts 0.
            Assert.Equal(0, issueEvaluator.EvaluatePercentageComplete(
                Mock.Of<IIssueFieldTemplate>(t => t.ContentType == IssueFieldTemplateContentType.Integer), Mock.Of<IIssueFieldHistory>(h => h.RawValue == "")));
        }

        /// <summary>
        /// The app-side resource service keeps a resource with no user in the app data folder,
        /// under its type's folder.
        /// </summary>
        [Fact]
        public async Task AppResourceIsStoredUnderItsTypeFolderAndReadsBack()
        {
            // Every run gets a new GUID folder, so the single-file check below sees only this
            // test's file.
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), nameof(BusinessModuleTests), Guid.NewGuid().ToString())).FullName;
            using var container = Build(builder =>
            {
                builder.RegisterInstance(Mock.Of<IAppDataStorageRootPathProvider>(p => p.GetAppDataStorageRootPath() == root));
                // Replaces the mocked storage helper from `PlatformModule` with the real one, so
                // files are actually written under `root`.
                builder.RegisterType<FileStorageHelper>().As<IFileStorageHelper>();
            });
            var resources = container.Resolve<IResourceService>();
            var avatar = Mock.Of<IResourceDescription>(d =>
                d.ResourceId == "user-1" && d.ResourceType == ResourceType.UserAvatar && d.ResourceFormatType == FileFormatType.Png);

            // Disposing the writer also closes the resource stream, so the text is on disk before
            // it is read back.
            using (var writer = new StreamWriter(await resources.GetResourceStreamAsync(avatar, AccessMode.Write)))
                writer.Write("avatar pixels");
            using (var reader = new StreamReader(await resources.GetResourceStreamAsync(avatar)))
                Assert.Equal("avatar pixels", reader.ReadToEnd());

            // Exactly one file may exist anywhere under the root. It must sit in
            // AppData/Resource/UserAvatars, the folder for the avatar resource type.
            var file = Assert.Single(Directory.GetFiles(root, "*", SearchOption.AllDirectories));
            Assert.Equal(Path.Combine(root, "AppData", "Resource", "UserAvatars"), Path.GetDirectoryName(file));
            Assert.True(resources.Exists(avatar));
        }

        /// <summary>
        /// A value scanned into an issue field keeps its scanning record when its history metadata
        /// is stored and read back.
        /// </summary>
        [Fact]
        public void ScannedIssueFieldValueKeepsItsScanningRecordInTheStoredMetaData()
        {
            using var container = Build();
            var converter = container.Resolve<IIssueFieldHistoryMetaDataConverter>();
            var metaData = container.Resolve<IIssueFieldHistoryMetaDataFactory>()
                .CreateTextIssueFieldHistoryMetaData(DataInputInfo.FromQRCodeScanning("TAG-12"));

            // Writes the metadata to JSON and reads it back using the same content type. QR-code
            // scanning info, given when the metadata was created, must survive the round trip.
            var read = converter.FromJson(converter.ToJson(IssueFieldTemplateContentType.Text, metaData), IssueFieldTemplateContentType.Text);

            Assert.True(read.MetaData.DataInputInfo.TryGetScanningInfo(out var scanningInfo));
            Assert.Equal(ScanningType.QRCode, scanningInfo.ScanningType);
        }
    }
}
