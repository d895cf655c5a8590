using Business.Delegate;
using Common.Extension;
using Presentation.Contract.Helper;

namespace Presentation.Implementation.Business.Delegate
{
    /// <summary>
    /// Lets the business layer get the app-private directory without depending on the presentation
    /// file storage helper. The path is read from the helper each time the property is accessed.
    /// </summary>
    public class
        BusinessAppPrivateFolderPathProviderDelegate : IBusinessAppPrivateDirectoryPathProviderDelegate
    {
        private readonly IAppFileStorageHelper _appFileStorageHelper;

        /// <summary>
        ///     Initializes new instance of <see cref="BusinessAppPrivateFolderPathProviderDelegate" />
        ///     class.
        /// </summary>
        /// <param name="appFileStorageHelper">An instance of <see cref="IAppFileStorageHelper" />.</param>
        /// <exception cref="System.ArgumentNullException">
        ///     <paramref name="appFileStorageHelper" /> is <c>null</c>
        /// </exception>
        public BusinessAppPrivateFolderPathProviderDelegate(IAppFileStorageHelper appFileStorageHelper)
        {
            appFileStorageHelper.AssertNotNull(nameof(appFileStorageHelper));
            _appFileStorageHelper = appFileStorageHelper;
        }

        /// <inheritdoc cref="IBusinessAppPrivateDirectoryPathProviderDelegate.AppPrivateDirectoryPath"/>
        public string AppPrivateDirectoryPath => _appFileStorageHelper.AppPrivateFileStoragePath;
    }
}
