/*
 * Builds the path of a "Document Inbox" folder inside the external shared folder chosen by
 * FileProviderHelper, creates it if it is missing, and returns it; the singleton holds no state.
 */
using System.IO;
using Android.Content;
using AndroidX.Core.Content;
using Java.IO;

namespace TalreRen.Forms.Droid.Helper
{
    public class DocumentInboxHelper
    {
        private static DocumentInboxHelper _instance;

        private DocumentInboxHelper() { }

        public static DocumentInboxHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DocumentInboxHelper();
                }
                return _instance;
            }
        }

        public string GetDocumentInboxPath()
        {
            // The root depends on the Android version, as FileProviderHelper decides, so different
            // devices can place the inbox under different roots.
            var documentInboxPath = Path.Combine(FileProviderHelper.Instance.GetExternalSharedFileFolder().Path, "Document Inbox");
            if (!Directory.Exists(documentInboxPath))
            {
                Directory.CreateDirectory(documentInboxPath);
            }
            return documentInboxPath;
        }
    }
}
