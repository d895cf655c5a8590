/*
 * Supplies the app's root, private and public storage folders. All three are set once, in the
 * constructor, to the same Personal special folder, so callers get one identical path from each
 * property.
 */
using System;
using Android.OS;
using Presentation.Contract.Helper;

namespace TalreRen.Forms.Droid.Implementation.Helper
{
    public class AndroidAppFileStorageHelper : IAppFileStorageHelper
    {
        private string _appRootFileStoragePath;
        private string _appPrivateFileStoragePath;
        private string _appPublicFileStoragePath;

        public AndroidAppFileStorageHelper()
        {
            // Resolving the folders at construction means later changes to the environment are not
            // reflected in these properties.
            _appRootFileStoragePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            _appPrivateFileStoragePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            _appPublicFileStoragePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        }

        public string AppRootFileStoragePath => _appRootFileStoragePath;
        public string AppPrivateFileStoragePath => _appPrivateFileStoragePath;
        public string AppPublicFileStoragePath => _appPublicFileStoragePath;
    }
}
