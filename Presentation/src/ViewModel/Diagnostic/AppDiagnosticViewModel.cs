/*
 * Builds the diagnostics screen's grouped commands: exporting app metadata and logs, exporting or
 * wiping all app data, and resetting feature previews. Each command resolves the services it needs
 * from the IoC container once, while the groups are built, and its CanExecute is a fixed
 * observable of whether they resolved. Text exports and the archive password go through
 * EncryptTextIfNeededAsync, which seals them with a fresh AES key wrapped by an embedded RSA
 * public key unless a feature flag turns encryption off. Exceptions that commands expose through
 * ThrownExceptions are logged and reported by a snackbar, with subscriptions tied to Disposables.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Message;
using ApplicationService.Contract.Share;
using Business.Delegate;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Icon;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;
using Presentation.Resources.i18n;
using ReactiveUI;
using ILogger = Common.Contract.Logger.ILogger;
using Common.IoC.Contract;

namespace Presentation.ViewModel.Diagnostic
{
    /// <summary>
    /// View model exposing diagnostic actions as localized groups of CommandWrapper, each holding a
    /// title, icon, destructiveness kind and ReactiveCommand.
    /// </summary>
    public class AppDiagnosticViewModel : BaseViewModel
    {
        /// <summary>
        /// Used both while building the groups and later inside commands, so optional services are
        /// looked up lazily.
        /// </summary>
        private readonly IContainer _container;
        private readonly ReadOnlyObservableCollection<IGrouping<string, CommandWrapper>> _diagnosticActions;
        /// <summary>
        /// Read on first use rather than in the constructor, so the feature flag is queried once,
        /// at the first export that needs it.
        /// </summary>
        private readonly Lazy<bool> _lazyShouldEncryptAnyExport;

        public AppDiagnosticViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, IContainer container) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            _container = container;
            _lazyShouldEncryptAnyExport = new Lazy<bool>(() =>
            {
                // Encryption defaults to on: only a resolved provider whose flag is false disables
                // it, and a missing provider means encrypt.
                if (_container.TryResolve(out IFeatureFlagProvider featureFlagProvider) && !featureFlagProvider.AppDiagnosticExportEncryptionEnabled)
                {
                    return false;
                }

                return true;
            });

            // The order of this initializer is the order in which the sections are shown.
            var observableActions = new ObservableCollection<IGrouping<string, CommandWrapper>>
            {
                CreateLogActionGroup(),
                CreateDataActionGroup(),
                CreateFeaturePreviewGroup()
            };
            
            _diagnosticActions = new ReadOnlyObservableCollection<IGrouping<string, CommandWrapper>>(observableActions);
            // Groups are flattened to their wrappers; only wrappers that are themselves ICommand
            // pass OfType, and HandleCommandsExceptions further keeps those exposing
            // ThrownExceptions.
            HandleCommandsExceptions(observableActions.SelectMany(a => a).Cast<CommandWrapper>().OfType<ICommand>());
        }

        private bool ShouldEncryptAnyExport => _lazyShouldEncryptAnyExport.Value;

        public ReadOnlyObservableCollection<IGrouping<string, CommandWrapper>> Actions => _diagnosticActions;

        /// <summary>
        /// Returns null when no icon factory is registered or when FromCode throws, so a bad icon
        /// code never breaks group construction.
        /// </summary>
        private IFontBasedIcon GetFontBasedIcon(string iconCode)
        {
            if (_container.TryResolve<IFontBasedIconFactory>(out var iconFactory))
            {
                try
                {
                    return iconFactory.FromCode(iconCode);
                }
                catch
                {
                    
                }
            }

            return null;
        }

        private IGrouping<string, CommandWrapper> CreateLogActionGroup()
        {
            var actions = new List<CommandWrapper>();
            // These out variables are captured by the command lambdas below; each command is
            // disabled when the service it uses did not resolve.
            var hasAppMetaDataProvider = _container.TryResolve(out IAppMetaDataProvider appMetaDataProvider);
            var hasLogProvider = _container.TryResolve(out ILogProvider logProvider);
            var hasShareService = _container.TryResolve(out IShareService shareService);
            // Both operands are already computed bools, so non-short-circuit & gives the same
            // result as &&.
            var canExportAppMetaData = hasAppMetaDataProvider & hasShareService;
            var canExportLog = hasLogProvider & hasShareService;
            
            actions.Add(new CommandWrapper(
                Strings.AppDiagnosticExportAppMetaDataActionTitle,
                GetFontBasedIcon("mdi-information-outline"),
                ActionKind.NonDestructive,
                ReactiveCommand.CreateFromTask(async () =>
                {
                    // Any failure while collecting, encrypting or sharing is caught here, so it
                    // never reaches ThrownExceptions or the error snackbar.
                    try
                    {
                        var json = JsonConvert.SerializeObject(await appMetaDataProvider.CollectMetaDataAsync());
                        var encryptedText = await EncryptTextIfNeededAsync(json);
                        
                        // Shared with an empty title; the payload is ciphertext when encryption is
                        // on, plain JSON otherwise.
                        await shareService.ShareTextAsync(string.Empty, encryptedText);
                    }
                    catch
                    {
                        
                    }
                }, Observable.Return(canExportAppMetaData))
            ));
            
            actions.Add(new CommandWrapper(
                Strings.AppDiagnosticExportCurrentSessionLogActionTitle,
                GetFontBasedIcon("fas fa-file-export"),
                ActionKind.NonDestructive,
                ReactiveCommand.CreateFromTask(async () =>
                {
                    // The reader stays open until sharing completes and is disposed even if
                    // encryption or sharing throws; those exceptions do reach
                    // HandleCommandException.
                    using (var textReader = logProvider.GetCurrentLog())
                    {
                        var content = textReader.ReadToEnd();
                        var encryptedText = await EncryptTextIfNeededAsync(content);
                        
                        await shareService.ShareTextAsync(string.Empty, encryptedText);
                    }
                }, Observable.Return(canExportLog))
            ));
            
            actions.Add(new CommandWrapper(
                Strings.AppDiagnosticExportLastSessionLogActionTitle,
                GetFontBasedIcon("fas fa-file-export"),
                ActionKind.NonDestructive,
                ReactiveCommand.CreateFromTask(async () =>
                {
                    // Same flow as the current-session export, reading the previous session's log
                    // instead.
                    using (var textReader =  logProvider.GetLastLog())
                    {
                        var content = textReader.ReadToEnd();
                        var encryptedText = await EncryptTextIfNeededAsync(content);
                        
                        await shareService.ShareTextAsync(string.Empty, encryptedText);
                    }
                }, Observable.Return(canExportLog))
            ));
            
            // The group key is the localized section title shown above its actions.
            return new Grouping<string, CommandWrapper>
            {
                Key = Strings.AppDiagnosticLogActionSectionTitle,
                Values = actions
            };
        }
        
        private IGrouping<string, CommandWrapper> CreateDataActionGroup()
        {
            var actions = new List<CommandWrapper>();
            // Wiping needs only the storage root; exporting also needs the share service.
            var canWipeData = _container.TryResolve(out IAppDataStorageRootPathProvider appDataStorageRootPathProvider);
            var hasShareService = _container.TryResolve(out IShareService shareService);
            var canExportData = canWipeData & hasShareService;
            
            actions.Add(new CommandWrapper(
                Strings.AppDiagnosticExportAllDataActionTitle,
                GetFontBasedIcon("mdi-human-dolly"),
                ActionKind.NonDestructive,
                ReactiveCommand.CreateFromTask(async () =>
                {
                    // Declining the dialog returns before any file is touched.
                    if (!await RequireUsersAcknowledgmentAsync(Strings.AppDiagnosticExportAllDataActionTitle, Strings.AppDiagnosticExportAllDataDialogMessage))
                    {
                        return;
                    }
                    
                    var rootPath = appDataStorageRootPathProvider.GetAppDataStorageRootPath();
                    var now = DateTime.Now;
                    // The local timestamp becomes the archive's base name and the shared file
                    // name.
                    var archiveFileName = now.ToString("yyy-MM-dd_hh-mm-ss");
                    string archivePassword = null;
                    string encryptedPassword = null;

                    // Without encryption both stay null: the zip gets no password and the
                    // comment's decryptionKey is null.
                    if (ShouldEncryptAnyExport)
                    {
                        // A fresh GUID string per export serves as the zip password; since
                        // ShouldEncryptAnyExport is true here, the helper always returns the
                        // RSA-wrapped form.
                        archivePassword = Guid.NewGuid().ToString().Replace("_", "");
                        var encryptedText = await EncryptTextIfNeededAsync(archivePassword);
                        encryptedPassword = encryptedText;
                    }

                    // The archive is written to the system temp directory, for example
                    // <timestamp>.zip.
                    var tmpArchiveFilePath = Path.Combine(Path.GetTempPath(), Path.ChangeExtension(archiveFileName, ".zip")); 
                    var tmpFileNames = new List<string>();
                    
                    using (Logger.Time("Copying all realm DB files...", LogLevel.Trace))
                    {
                        // Live database files are copied, and the copies archived, so the zip sees
                        // stable snapshots; for example data.realm is copied to data.bak.realm.
                        foreach (var dbFileName in Directory.GetFiles(rootPath, "*.realm", SearchOption.AllDirectories))
                        {
                            var tmpFileName = Path.ChangeExtension(dbFileName, ".bak.realm");
                            
                            tmpFileNames.Add(tmpFileName);

                            // File.Copy without overwrite throws when the target exists, so a copy
                            // left from an earlier export is removed first.
                            if (File.Exists(tmpFileName))
                            {
                                File.Delete(tmpFileName);
                            }

                            File.Copy(dbFileName, tmpFileName);
                            Logger.Info($"Realm file copied {dbFileName} -> {tmpFileName}");
                        }
                    }

                    // The finally block deletes the snapshot copies whether archiving or sharing
                    // succeeds or throws.
                    try
                    {
                        // Exclude all realm files and temp path from being archived
                        await Task.Run(async () =>
                        {
                            // Zipping runs on a thread-pool thread via Task.Run, keeping the
                            // caller's thread free during the disk-heavy work.
                            using (Logger.Time("Archiving all data...", LogLevel.Trace))
                            {
                                // Empty folders are kept in the archive; a null Password produces
                                // an unencrypted zip.
                                var fastZip = new FastZip
                                {
                                    CreateEmptyDirectories = true,
                                    Password = archivePassword
                                };
                                
                                // Arguments are the target path, source root, recursion flag, then
                                // a file filter followed by a directory filter, each decorated to
                                // log its decisions.
                                fastZip.CreateZip(
                                    tmpArchiveFilePath,
                                    rootPath,
                                    true,
                                    new LoggingScanFilterDecorator(Logger, new LambdaScanFilter(name =>
                                    {
                                        // Skips live database files and companions such as
                                        // data.realm.lock, keeping only the .bak.realm snapshots.
                                        if (name.Contains(".realm") && !name.EndsWith(".bak.realm"))
                                        {
                                            return false;
                                        }
                                        
                                        // Keeps the archive from including itself if the temp
                                        // directory lies under the root.
                                        if (name == tmpArchiveFilePath)
                                        {
                                            return false;
                                        }

                                        return true;
                                    })),
                                    new LoggingScanFilterDecorator(Logger, new LambdaScanFilter(name =>
                                    {
                                        // Directories with .realm in their name are not entered at
                                        // all.
                                        if (name.Contains(".realm"))
                                        {
                                            return false;
                                        }

                                        // Skips the temp directory when it sits under the storage
                                        // root.
                                        if (name == Path.GetTempPath())
                                        {
                                            return false;
                                        }

                                        return true;
                                    }))
                                );
                                
                                // The finished zip is reopened to set the comment and add entries,
                                // with the same password given to it.
                                using (var zipFile = new ZipFile(tmpArchiveFilePath))
                                {
                                    zipFile.Password = archivePassword;
                                    zipFile.BeginUpdate();
                                    // The comment carries the export time and the RSA-wrapped zip
                                    // password, so whoever holds the matching private key can
                                    // recover the password.
                                    zipFile.SetComment(JsonConvert.SerializeObject(new {
                                        exportedAt = DateTime.Now.ToString("G"), 
                                        decryptionKey = encryptedPassword
                                    }));
                                    
                                    // Embed business content encryption key if present
                                    if (_container.TryResolve(out IBusinessContentEncryptionConfigurationDelegate businessContentEncryptionConfigurationDelegate) && businessContentEncryptionConfigurationDelegate.ContentEncryptionEnabled)
                                    {
                                        // Awaited inside the Task.Run lambda, so it completes
                                        // before the update is committed.
                                        var key = await businessContentEncryptionConfigurationDelegate.GetEncryptionKey();
                                        
                                        // Added as a text entry through TextDataSource, which
                                        // supplies the key as UTF-8 bytes.
                                        zipFile.Add(new TextDataSource(key), "businessEncryptionKey.txt");
                                    }

                                    // Changes staged after BeginUpdate, the comment and the key
                                    // entry, are written only on CommitUpdate.
                                    zipFile.CommitUpdate();
                                }
                            }
                        });

                        // Share archive
                        await shareService.ShareFileAsync(archiveFileName, tmpArchiveFilePath);
                    }
                    finally
                    {
                        // Delete temp DB files
                        foreach (var fileName in tmpFileNames)
                        {
                            // File.Delete does not throw when the file is already absent.
                            File.Delete(fileName);
                        }
                    }
                }, Observable.Return(canExportData))
            ));
            
            // Marked Destructive so the UI can style it apart from the other actions.
            actions.Add(new CommandWrapper(
                Strings.AppDiagnosticWipeAllDataActionTitle,
                GetFontBasedIcon("mdi-fire"),
                ActionKind.Destructive,
                ReactiveCommand.CreateFromTask(async () =>
                {
                    if (!await RequireUsersAcknowledgmentAsync(Strings.AppDiagnosticWipeAllDataActionTitle, Strings.AppDiagnosticWipeAllDataDialogMessage))
                    {
                        return;
                    }
                    
                    // Recursively removes the whole storage root, including every database file.
                    Directory.Delete(appDataStorageRootPathProvider.GetAppDataStorageRootPath(), true);
                }, Observable.Return(canWipeData))
            ));
                       
            return new Grouping<string, CommandWrapper>
            {
                Key = Strings.AppDiagnosticDataActionSectionTitle,
                Values = actions
            };
        }

        private IGrouping<string, CommandWrapper> CreateFeaturePreviewGroup()
        {
            var actions = new List<CommandWrapper>();
            // The reset command is enabled only when the configuration manager resolves.
            var canExportAppMetaData = _container.TryResolve(out IFeaturePreviewConfigurationManager featurePreviewConfigurationManager);
            
            actions.Add(new CommandWrapper(
                Strings.AppDiagnosticResetFeaturePreviewConfigurationsActionTitle,
                GetFontBasedIcon("mdi-refresh"),
                ActionKind.NonDestructive,
                ReactiveCommand.CreateFromTask(async () =>
                {
                    // Reset failures are caught here and produce neither a log entry nor a
                    // snackbar.
                    try
                    {
                        await featurePreviewConfigurationManager.ResetFeaturePreviewConfigurationsAsync();
                    }
                    catch
                    {
                        
                    }
                }, Observable.Return(canExportAppMetaData))
            ));
            
            return new Grouping<string, CommandWrapper>
            {
                Key = Strings.AppDiagnosticFeaturePreviewActionSectionTitle,
                Values = actions
            };
        }

        /// <summary>
        /// Returns true without prompting when no dialog service is registered, so confirmed
        /// actions then proceed directly.
        /// </summary>
        private async Task<bool> RequireUsersAcknowledgmentAsync(string title, string message)
        {
            if (_container.TryResolve(out IDialogService dialogService))
            {
                var confirmationResult = await dialogService.ShowAsync(new DialogConfiguration.Builder
                {
                    Title = title,
                    Message = message,
                    IsDismissable = false,
                    Type = DialogConfiguration.DialogType.RequireAcknowledgement,
                    Buttons = new List<DialogButton>
                    {
                        new DialogButton("ok")
                        {
                            Title = Strings.ButtonOkTitle,
                            Style = DialogButton.DialogButtonStyle.Normal
                        },
                        new DialogButton("cancel")
                        {
                            Title = Strings.ButtonCancelTitle,
                            Style = DialogButton.DialogButtonStyle.Cancel,
                        },
                    }
                }.Build());

                // Only the button with id "ok" counts as consent; cancel or a null ButtonClicked
                // returns false.
                if (confirmationResult.ButtonClicked?.Id != "ok")
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Hybrid encryption output has the form [base64(RSA(key));base64(RSA(IV))];base64(AES
        /// ciphertext); the text is returned unchanged when encryption is off.
        /// </summary>
        private async Task<string> EncryptTextIfNeededAsync(string text)
        {
            if (!ShouldEncryptAnyExport)
            {
                return text;
            }
            
            // RSA-AES encrypt text
            using (var publicKeyStream = GetType().Assembly.GetManifestResourceStream("Presentation.Resources.Cryptography.app-diagnostic-public.xml"))
            using (var publicKeyStreamReader = new StreamReader(publicKeyStream))
            using (var rsa = RSA.Create())
            using (var aes = Aes.Create())
            {
                var xmlString = await publicKeyStreamReader.ReadToEndAsync();
                // The embedded resource supplies the RSA public key in XML form.
                rsa.FromXmlString(xmlString);
                // The 128-bit size must be set before GenerateKey, giving a 16-byte key;
                // Aes.Create also supplies a random IV.
                aes.KeySize = 128;
                aes.Padding = PaddingMode.PKCS7;
                aes.GenerateKey();
                        
                // Container for encrypted AES key and IV
                var encryptedAesKey = rsa.Encrypt(aes.Key, RSAEncryptionPadding.Pkcs1);
                // The IV is wrapped with RSA alongside the key, though it needs no secrecy.
                var encryptedIV = rsa.Encrypt(aes.IV, RSAEncryptionPadding.Pkcs1);
                var keyContainer = $"[{Convert.ToBase64String(encryptedAesKey)};{Convert.ToBase64String(encryptedIV)}]";

                // Container for encrypted data set
                string encryptedDataSet;
                
                using (var encryptedContent = new MemoryStream())
                {
                    // Disposing the CryptoStream at the end of this using block writes the final
                    // padded block, so ToArray must come after it; Flush alone does not finalize.
                    using (var cryptoStream = new CryptoStream(encryptedContent, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    using (var cryptoStreamWriter = new StreamWriter(cryptoStream))
                    {
                        cryptoStreamWriter.Write(text);
                        cryptoStreamWriter.Flush();
                    }

                    // PKCS7 pads to whole 16-byte blocks, so for example 20 bytes of UTF-8 text
                    // become 32 bytes of ciphertext.
                    encryptedDataSet = Convert.ToBase64String(encryptedContent.ToArray());
                }
                        
                return $"{keyContainer};{encryptedDataSet}";
            }
        }
        
        /// <summary>
        /// ToList forces the subscriptions to run now; each is disposed with the view model's
        /// Disposables.
        /// </summary>
        private void HandleCommandsExceptions(IEnumerable<ICommand> commands) => commands
            .Where(c => c is IHandleObservableErrors)
            .Cast<IHandleObservableErrors>()
            .ToList()
            .ForEach(c => c.ThrownExceptions.Subscribe(HandleCommandException).DisposeWith(Disposables));
        
        /// <summary>
        /// Logs the exception, then shows a generic two-second warning snackbar when a snackbar
        /// service is registered.
        /// </summary>
        private void HandleCommandException(Exception e)
        {
            Logger.Error(e);

            if (_container.TryResolve(out ISnackbarMessageService snackbarMessageService))
            {
                snackbarMessageService.Show(new SnackbarConfiguration.Builder
                {
                    SnackbarType = SnackbarType.Warning,
                    Duration = TimeSpan.FromSeconds(2),
                    Message = Strings.GeneralErrorMessage,
                }.Build());
            }
        }
        
        /// <summary>
        /// Adapts a delegate to SharpZipLib's IScanFilter, where true means include the file or
        /// directory.
        /// </summary>
        class LambdaScanFilter : IScanFilter
        {
            private readonly Func<string, bool> _lambda;

            public LambdaScanFilter(Func<string, bool> lambda)
            {
                _lambda = lambda;
            }

            public bool IsMatch(string name) => _lambda.Invoke(name);
        }

        /// <summary>
        /// Decorates another filter by logging each name and its include decision at Debug level
        /// unless another level is given.
        /// </summary>
        class LoggingScanFilterDecorator : IScanFilter
        {
            private readonly ILogger _logger;
            private readonly IScanFilter _innerScanFilter;
            private readonly LogLevel _logLevel;

            public LoggingScanFilterDecorator(ILogger logger, IScanFilter innerScanFilter, LogLevel logLevel = LogLevel.Debug)
            {
                _logger = logger;
                _innerScanFilter = innerScanFilter;
                _logLevel = logLevel;
            }

            public bool IsMatch(string name)
            {
                var shouldTake = _innerScanFilter.IsMatch(name);
                
                _logger.Log(_logLevel, $"Name: {name} --> Should archive: {shouldTake}");

                return shouldTake;
            }
        }

        /// <summary>
        /// Feeds a string to ZipFile.Add as an in-memory entry; a null text yields an empty entry.
        /// </summary>
        class TextDataSource : IStaticDataSource
        {
            private readonly string _text;

            public TextDataSource(string text)
            {
                _text = text;
            }

            /// <summary>
            /// Each call returns a new stream over the UTF-8 bytes.
            /// </summary>
            public Stream GetSource() => new MemoryStream(Encoding.UTF8.GetBytes(_text ?? string.Empty));   
        }
    }
}
