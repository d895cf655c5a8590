/*
 * Stores resources as files under a "Resource" directory for one of three scopes (app, user, or
 * user plus project). Each file sits in a subfolder chosen by resource type, and its file name is
 * the encrypted form of the resource id with its format extension. Reads wrap the file in a
 * decryption stream. Writes create or truncate the file and wrap it in an encryption stream. Every
 * per-resource operation derives its path through PathFromResourceDescription. The delete-scope
 * methods remove a whole scope directory at once.
 */
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Contract.Service.ContentEncryption;
using Business.Contract.Service.Resource;
using Common.EnumConverter;
using Common.Extension;
using Presentation.Contract.Helper;
using Presentation.Exceptions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Presentation.Implementation.Business
{
    internal class FileResourceService : IResourceService
    {
        private const string _resourceDirectoryName = "Resource";

        /// <summary>
        /// Documents and linked documents share one prefix.
        /// </summary>
        private static readonly Dictionary<ResourceType, string> _resourceTypePrefixMapping = new Dictionary<ResourceType, string>()
        {
            { ResourceType.IssueFieldHistoryImage, "IssueFieldHistoryImages/" },
            { ResourceType.DrawingImage, "DrawingImages/" },
            { ResourceType.Document, "Documents/" },
            { ResourceType.LinkedDocument, "Documents/" },
            { ResourceType.FormPageTemplateImage, "FormPageTemplateImages/" },
            { ResourceType.FormFieldHistoryImage, "FormFieldHistoryImages/" },
            { ResourceType.PresetImage, "PresetImages/" },
            { ResourceType.PresetSpreadsheet, "PresetSpreadsheets/" },
            { ResourceType.UserAvatar, "UserAvatars/" },
        };

        private readonly IFileStorageHelper _fileStorageHelper;
        private readonly IContentEncryptionService _contentEncryptionService;

        public FileResourceService(
            IFileStorageHelper fileStorageHelper,
            IContentEncryptionService contentEncryptionService)
        {
            fileStorageHelper.AssertNotNull(nameof(fileStorageHelper));
            contentEncryptionService.AssertNotNull(nameof(contentEncryptionService));

            _fileStorageHelper = fileStorageHelper;
            _contentEncryptionService = contentEncryptionService;
        }

        public Task<Stream> GetResourceStreamAsync(IResourceDescription resourceDescription, AccessMode accessMode = AccessMode.Read)
        {
            var path = PathFromResourceDescription(resourceDescription);

            // Maps the flags onto FileAccess values: Read alone gives 1 (FileAccess.Read), Write
            // alone gives 2 (FileAccess.Write), and Read|Write gives 3 (FileAccess.ReadWrite).
            var fileAccess = (FileAccess)((accessMode.HasFlag(AccessMode.Read) ? 1 : 0) |
                                          (accessMode.HasFlag(AccessMode.Write) ? 2 : 0));
            // A writer locks the file against all other opens, while readers let other readers
            // share it.
            FileShare fileShare = accessMode.HasFlag(AccessMode.Write) ? FileShare.None : FileShare.Read;

            // Only the exact Read value takes this branch. Any mode containing Write, Read|Write
            // included, goes to the write path below and truncates the file.
            if (accessMode == AccessMode.Read)
            {
                if (!File.Exists(path))
                {
                    throw new ResourceNotFoundException(resourceDescription.ResourceId);
                }

                // The raw file stream goes to the decryption service, whose returned stream yields
                // the plain content to the caller.
                var readStream = new FileStream(path, FileMode.OpenOrCreate, fileAccess, fileShare);
                return _contentEncryptionService.CreateDecryptionOutputStreamAsync(readStream);
            }

            // A new resource's scope or type folder may not exist yet, so it is created before the
            // file.
            _fileStorageHelper.EnsureFileDirectoryPathExist(path);

            // FileMode.Create truncates an existing file, so a write replaces the whole previous
            // content instead of overlaying it.
            var writeStream = new FileStream(path, FileMode.Create, fileAccess, fileShare);
            return _contentEncryptionService.CreateEncryptionInputStreamAsync(writeStream);
        }

        public bool Exists(IResourceDescription resourceDescription)
        {
            var resourcePath = PathFromResourceDescription(resourceDescription);

            if (!File.Exists(resourcePath))
            {
                return false;
            }

            var fileLength = new FileInfo(resourcePath).Length;

            // A file that exists but holds no bytes counts as missing here.
            if (fileLength == 0)
            {
                return false;
            }

            return true;
        }

        public Task<bool> DeleteResourceAsync(IResourceDescription resourceDescription)
        {
            var path = PathFromResourceDescription(resourceDescription);

            if (!File.Exists(path))
            {
                // Deleting an absent resource reports false instead of throwing.
                return Task.FromResult(false);
            }

            File.Delete(path);
            return Task.FromResult(true);
        }

        public void DeleteProjectScopeResources(IUser user, IProject project)
        {
            DeleteFolderRecursively(GetProjectScopeResourceDir(user, project));
        }

        public Task DeleteProjectScopeResourcesAsync(IUser user, IProject project)
        {
            // Runs the same recursive delete as the synchronous overload, on a thread-pool thread.
            return Task.Run(() =>
            {
                DeleteFolderRecursively(GetProjectScopeResourceDir(user, project));
            });
        }

        public Task DeleteUserScopeResourcesAsync(IUser user)
        {
            return Task.Run(() =>
            {
                DeleteFolderRecursively(GetUserScopeResourceDir(user));
            });
        }

        public Task DeleteAppScopeResourcesAsync()
        {
            return Task.Run(() =>
            {
                DeleteFolderRecursively(GetAppScopeResourceDir());
            });
        }

        /// <summary>
        /// A missing folder is a no-op. Otherwise the recursive flag removes the folder with all
        /// files and subfolders beneath it.
        /// </summary>
        private void DeleteFolderRecursively(string folderName)
        {
            if (!Directory.Exists(folderName))
            {
                return;
            }

            Directory.Delete(folderName, true);
        }

        /// <summary>
        /// Scope rules: with user and project it uses the project scope, with a user only the user
        /// scope, and with neither the app scope. A project without a user is rejected with an
        /// exception.
        /// </summary>
        private string PathFromResourceDescription(IResourceDescription resourceDescription)
        {
            resourceDescription.AssertNotNull(nameof(resourceDescription));
            string resourceDir;
            if (null != resourceDescription.User)
            {
                if (null != resourceDescription.Project)
                {
                    resourceDir = GetProjectScopeResourceDir(resourceDescription.User, resourceDescription.Project);
                }
                else
                {
                    resourceDir = GetUserScopeResourceDir(resourceDescription.User);
                }
            }
            else
            {
                if (null != resourceDescription.Project)
                {
                    throw new Exception($"Invalid resource description, missing user " +
                                        $"while the project is specified to [{resourceDescription.Project.Code}]");
                }

                resourceDir = GetAppScopeResourceDir();
            }

            // Path.ChangeExtension replaces an existing extension or appends one, so an id "a.b"
            // with extension "pdf" becomes "a.pdf".
            var extension = FileFormatTypeConverter.ToExtension(resourceDescription.ResourceFormatType);

            var expressedResourceIdWithExtension = Path.ChangeExtension(resourceDescription.ResourceId, extension);

            // Blocks on the async encryption. A later read or delete finds a file written earlier
            // only if the encryption returns the same string for the same input.
            var encryptedResourceId = _contentEncryptionService.EncryptStringAsync(expressedResourceIdWithExtension).Result;

            return Path.Combine(
                resourceDir,
                _resourceTypePrefixMapping[resourceDescription.ResourceType],
                encryptedResourceId);
        }

        /// <summary>
        /// All three scope helpers append the "Resource" folder to a context directory supplied by
        /// the file storage helper.
        /// </summary>
        private string GetAppScopeResourceDir()
        {
            return Path.Combine(_fileStorageHelper.GetAppContextDirectoryPath(), _resourceDirectoryName);
        }

        private string GetUserScopeResourceDir(IUser user)
        {
            return Path.Combine(_fileStorageHelper.GetUserContextDirectoryPath(user), _resourceDirectoryName);
        }

        private string GetProjectScopeResourceDir(IUser user, IProject project)
        {
            return Path.Combine(_fileStorageHelper.GetProjectContextDirectoryPath(user, project), _resourceDirectoryName);
        }
    }
}
