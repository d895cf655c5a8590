/*
 * Starts a project synchronization in the background and records how each attempt ended.
 * BeginSynchronizeProjectAsync refuses revoked or already-running projects, builds a configuration
 * and a handle, and runs the RDrive data synchronization on a thread-pool task. The handle is
 * stored per project id in an in-memory dictionary, which IsProjectSynchronizing and
 * GetRunningSynchronizationHandle read. Each run writes a session-attempt record into the
 * project's metadata realm when it starts and marks that record succeeded or failed when it ends.
 * On success it also records the project as downloaded in the user's realm and saves the options
 * as a JSON storage value, which GetProjectSynchronizationOptionsAsync reads back.
 */
using Business.Context.Project;
using Business.Context.User;
using Business.Contract.Manager;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Contract.Service.Project;
using Business.Service.Project.Recovery;
using Business.Contract.Service.Project.Synchronization;
using Business.Extension.ProjectMetadata;
using Business.Service.Storage;
using Common.Http.Contract;
using Common.Http.Extension;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Model.Project;
using Data.RealmDatabase.Model.Storage;
using Data.RealmDatabase.Model.Synchronization;
using TalreRen.RDrive.Synchronization.Contract;
using TalreRen.RDrive.Synchronization.Model;
using IProject = Business.Contract.Model.Project.IProject;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Refit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Business.Service.Project.Synchronization
{
	internal class ProjectSynchronizationService : IProjectSynchronizationService
	{
		/// <summary>
		/// The options record is written and read under this one key: writes go through an upsert
		/// and reads take the first record with a matching key.
		/// </summary>
		private const string _projectSynchronizationOptionsStorageKey = "ProjectSynchronizationOptions";

		private readonly ILogger _logger;
		private readonly IBusinessContextManager _businessContextManager;
		private readonly IProjectContextProvider _projectContextProvider;
		private readonly IUserContextProvider _userContextProvider;
		private readonly IAuthenticatedHttpClientFactory _authenticatedHttpClientFactory;
		private readonly ISynchronizationConfigurationFactory _synchronizationConfigurationFactory;
		private readonly IProjectServiceInternal _projectService;
		private readonly IProjectRecoveryService _projectRecoveryService;
		private readonly IProjectLocalStateListener _projectLocalStateListener;
		private readonly IEnumConverter<StorageValueDataType> _storageValueDataTypeEnumConverter;
		/// <summary>
		/// Maps a project id to the handle of that project's latest synchronization.
		/// BeginSynchronizeProjectAsync replaces the entry on each new run and nothing here removes
		/// it, so a finished handle stays readable.
		/// </summary>
		private readonly Dictionary<string, ISynchronizationHandle> _synchronizationMemory;

		public ProjectSynchronizationService(
			ILogger logger,
			IBusinessContextManager businessContextManager,
			IProjectContextProvider projectContextProvider,
			IUserContextProvider userContextProvider,
			IAuthenticatedHttpClientFactory authenticatedHttpClientFactory,
			ISynchronizationConfigurationFactory synchronizationConfigurationFactory,
			IProjectServiceInternal projectService,
			IProjectRecoveryService projectRecoveryService,
			IProjectLocalStateListener projectLocalStateListener,
			IEnumConverter<StorageValueDataType> storageValueDataTypeEnumConverter)
		{
			// Every dependency is checked before any field is set, so a missing registration fails
			// at construction instead of partway through a synchronization.
			logger.AssertNotNull(nameof(logger));
			businessContextManager.AssertNotNull(nameof(businessContextManager));
			projectContextProvider.AssertNotNull(nameof(projectContextProvider));
			userContextProvider.AssertNotNull(nameof(userContextProvider));
			authenticatedHttpClientFactory.AssertNotNull(nameof(authenticatedHttpClientFactory));
			synchronizationConfigurationFactory.AssertNotNull(nameof(synchronizationConfigurationFactory));
			projectService.AssertNotNull(nameof(projectService));
			projectRecoveryService.AssertNotNull(nameof(projectRecoveryService));
			projectLocalStateListener.AssertNotNull(nameof(projectLocalStateListener));
			storageValueDataTypeEnumConverter.AssertNotNull(nameof(storageValueDataTypeEnumConverter));

			_logger = logger;
			_businessContextManager = businessContextManager;
			_projectContextProvider = projectContextProvider;
			_userContextProvider = userContextProvider;
			_authenticatedHttpClientFactory = authenticatedHttpClientFactory;
			_synchronizationConfigurationFactory = synchronizationConfigurationFactory;
			_projectService = projectService;
			_projectRecoveryService = projectRecoveryService;
			_projectLocalStateListener = projectLocalStateListener;
			_storageValueDataTypeEnumConverter = storageValueDataTypeEnumConverter;

			_synchronizationMemory = new Dictionary<string, ISynchronizationHandle>();
		}

		public async Task<ISynchronizationHandle> BeginSynchronizeProjectAsync(IProject targetProject, SynchronizationOptions options, SynchronizationSessionOptions? synchronizationSessionOptions = null, CancellationToken? cancellationToken = null)
		{
			// Read once here, so the background task works for this user even if the current user
			// changes while it runs.
			var targetProjectUser = _businessContextManager.CurrentUser;

			var projectLocalStatusAggregate = await _projectService.GetProjectStatusAggregateAsync(targetProject).ConfigureAwait(false);
			var projectParticipationRevoked = projectLocalStatusAggregate.ParticipationStatus == ProjectParticipationStatus.Revoked;
			// NotDownloaded means this run is the project's first download. The flag is stored on
			// the attempt record below.
			var projectInitialDownload = projectLocalStatusAggregate.LocalDataStatus == ProjectLocalDataStatus.NotDownloaded;

			// Both checks run before a configuration or handle exists, so a rejected call writes
			// no attempt record and leaves the stored handle untouched.
			if (projectParticipationRevoked)
				throw new Exception($"Cannot synchronize a revoked project {{ {targetProject} }}.");
			if (IsProjectSynchronizing(targetProject))
				throw new Exception($"There is already an ongoing synchronization of project {{ {targetProject} }}.");

			// The factory returns the handle the caller observes. The background task uses that
			// handle's CancellationToken, SynchronizationSessionId and CommitAsync.
			var (configuration, synchronizationHandle) = _synchronizationConfigurationFactory.CreateConfiguration(targetProjectUser, targetProject, options, synchronizationSessionOptions);

			_logger.Debug($"Starting synchronization for User {targetProjectUser.Id}/ Project {targetProject.Code},{targetProject.Id}");
			// The task is discarded rather than awaited, so this method returns as soon as the
			// work is queued. Outcomes reach the caller only through the handle's status and
			// SetException.
			_ = Task.Run(async () => {
				var synchronizationStartingDate = DateTimeOffset.Now;
				// Resolved inside the task. It serves the start record and, if the run fails
				// before the inner finally, the failure record too.
				var projectContext = _projectContextProvider.GetProjectContext(targetProjectUser, targetProject);
				try
				{
					// Creates a sync session attempt
					var metaDataRealmService = projectContext.ProjectMetaDataRealmService;
					await metaDataRealmService.ExecuteInRealmThreadAsync(realm =>
					{
						realm.Write(() =>
						{
							// Each run gets one attempt keyed by the handle's session id. With
							// update: true, a record sharing its primary key is replaced instead
							// of raising an error.
							var syncSession = new RealmSynchronizationSessionAttempt
							{
								SessionId = synchronizationHandle.SynchronizationSessionId,
								StartDate = synchronizationStartingDate
							};
							// Both flags get the same value. A run starting from NotDownloaded is
							// marked as both the first attempt and the first successful one, while
							// a project already on disk gets false for both.
							syncSession.SetMetadataProperty(RealmSynchronizationSessionAttemptMetadataProperty.IsFirstSynchronizationAttempt, projectInitialDownload);
							syncSession.SetMetadataProperty(RealmSynchronizationSessionAttemptMetadataProperty.IsFirstSuccessfulSynchronizationAttempt, projectInitialDownload);
							realm.Add(syncSession, update: true);
						});
					});

					try
					{
						// A new DataSynchronizationService is built for each run, with the
						// factory's Create method as its HTTP client source. Cancellation comes
						// only from the handle's token.
						await new TalreRen.RDrive.Synchronization.DataSynchronizationService(_authenticatedHttpClientFactory.Create).SynchronizeDataAsync(configuration, synchronizationHandle.CancellationToken);
						// The sync context's writes are kept once the whole run succeeds.
						await synchronizationHandle.CommitAsync();
					}
					finally
					{
						// A first download deletes the project's data and its context before
						// pulling, so the attempt is marked in the context that holds this run.
						projectContext = _projectContextProvider.GetProjectContext(targetProjectUser, targetProject);
						// Runs even when the sync throws; the handle stays Running until the
						// outer finally.
						_logger.Debug($"Synchronization for User {targetProjectUser.Id}/ Project {targetProject.Code},{targetProject.Id} [SUCCESSFUL]");
					}

					// The steps below run only after the data sync and commit have returned. If
					// any of them throws, control goes to the catch blocks and the attempt is
					// recorded as failed even though the data was already committed.
					_projectRecoveryService.DeleteBackupOfProject(targetProject);
					await MarkProjectAsDownloadedAsync(projectContext, synchronizationStartingDate, DateTimeOffset.Now);
					// The listener hears Synchronized before the attempt record and the options
					// are saved, so a listener that reads those may still see the previous values.
					_projectLocalStateListener.OnProjectStateChanged(targetProject, LocalState.Synchronized);

					await MarkSynchronizationSessionAttemptAsSucessful(projectContext, synchronizationHandle);

					await PersistSynchronizationOptionsAsync(projectContext, options);
				}
				catch (ApiException e) when (e.StatusCode == HttpStatusCode.Unauthorized)
				{
					// All four catch clauses do the same work, and their order decides which one
					// runs, because the first matching filter wins. They match, in order, a 401
					// ApiException, any cancellation, anything that is not an
					// RDriveSynchronizationException, and finally RDriveSynchronizationException
					// itself. Each one rethrows, which only faults the discarded task.
					synchronizationHandle.SetException(e);
					await MarkSynchronizationSessionAttemptAsUnsucessful(projectContext, synchronizationHandle, e);
					throw;
				}
				catch (OperationCanceledException e)
				{
					synchronizationHandle.SetException(e);
					await MarkSynchronizationSessionAttemptAsUnsucessful(projectContext, synchronizationHandle, e);
					throw;
				}
				catch (Exception e) when (e is not RDriveSynchronizationException)
				{
					synchronizationHandle.SetException(e);
					await MarkSynchronizationSessionAttemptAsUnsucessful(projectContext, synchronizationHandle, e);
					throw;
				}
				catch (Exception e)
				{
					synchronizationHandle.SetException(e);
					await MarkSynchronizationSessionAttemptAsUnsucessful(projectContext, synchronizationHandle, e);
					throw;
				}
				finally
				{
					// The handle leaves Running last on every path, which is what lets
					// IsProjectSynchronizing return false and a new sync of the project start.
					if (synchronizationHandle.Status == SynchronizationStatus.Running || synchronizationHandle.Status == SynchronizationStatus.NotStarted)
						synchronizationHandle.Completes();
				}
			});
			// The handle is stored after Task.Run has queued the work, and it overwrites any
			// earlier handle for the same project id.
			_synchronizationMemory[targetProject.Id] = synchronizationHandle;
			return synchronizationHandle;
		}

		/// <summary>
		/// True only while the stored handle is NotStarted or Running. A missing entry, a null
		/// handle (the ?. yields null, which falls to _) or any finished status gives false.
		/// </summary>
		public bool IsProjectSynchronizing(IProject project)
			=> _synchronizationMemory.TryGetValue(project.Id, out var synchronizationHandle)
				 && synchronizationHandle?.Status switch
				 {
					 SynchronizationStatus.NotStarted or SynchronizationStatus.Running => true,
					 _ => false
				 };

		/// <summary>
		/// Returns the latest stored handle whatever its status, so a finished run's handle is
		/// returned as well. It throws only when this instance never started a synchronization of
		/// the project.
		/// </summary>
		public ISynchronizationHandle GetRunningSynchronizationHandle(IProject project)
		{
			_synchronizationMemory.TryGetValue(project.Id, out var synchronizationHandle);
			if (synchronizationHandle is null)
				throw new Exception($"No running synchronization targeting project {project.Id} {project.DisplayName}.");
			return synchronizationHandle;
		}

		public async Task<SynchronizationOptions?> GetProjectSynchronizationOptionsAsync(IProject project)
		{
			var targetProjectUser = _businessContextManager.CurrentUser;
			project.AssertNotNull(nameof(project));
			targetProjectUser.AssertNotNull(nameof(targetProjectUser));
			var projectLocalStatusAggregate = await _projectService.GetProjectStatusAggregateAsync(project).ConfigureAwait(false);
			// Returns null for a project that was never downloaded, without resolving its context.
			if (projectLocalStatusAggregate.LocalDataStatus == ProjectLocalDataStatus.NotDownloaded) return null;
			var projectContext = _projectContextProvider.GetProjectContext(targetProjectUser, project);
			return await projectContext.ProjectMetaDataRealmService.ExecuteInRealmThreadAsync(realm =>
			{
				// Null comes back when no options were ever persisted, for example when every
				// earlier run failed before PersistSynchronizationOptionsAsync.
				var storedOptions = realm.All<RealmStorageValue>().Where(v => v.Key == _projectSynchronizationOptionsStorageKey).FirstOrDefault();
				return storedOptions == null ? (SynchronizationOptions?)null : ConvertRealmStorageValueToSynchronizationOptions(storedOptions);
			});
		}

		private Task MarkProjectAsDownloadedAsync(IProjectContext projectContext, DateTimeOffset synchronizationStartingDate, DateTimeOffset synchronizationEndingDate)
		{
			// Downloaded-project records live in the user's realm, not in the project's metadata
			// realm, so the realm is resolved from the context's user.
			var userRealmService = _userContextProvider.GetUserContext(projectContext.User).RealmService;
			return userRealmService.ExecuteInRealmThreadAsync(realm =>
			{
				realm.Write(() =>
				{
					// With update: true, a record sharing the new one's primary key is replaced
					// rather than rejected. The dates are the task's start time and the moment
					// just before this call.
					realm.Add(new RealmDownloadedProject
					{
						ProjectId = projectContext.Project.Id,
						IsCurrent = projectContext.Project.Current,
						LastSynchronizationStartingDate = synchronizationStartingDate,
						LastSynchronizationEndingDate = synchronizationEndingDate
					}, update: true);
				});
			});
		}

		private Task PersistSynchronizationOptionsAsync(IProjectContext projectContext, SynchronizationOptions options)
		{
			return projectContext.ProjectMetaDataRealmService.ExecuteInRealmThreadAsync(realm =>
			{
				realm.Write(() =>
				{
					realm.Add(ConvertSynchronizationOptionsToRealmStorageValue(options, _storageValueDataTypeEnumConverter), update: true);
				});
			});
		}

		private Task MarkSynchronizationSessionAttemptAsSucessful(IProjectContext projectContext, ISynchronizationHandle synchronizationHandle)
		{
			return projectContext.ProjectMetaDataRealmService.ExecuteInRealmThreadAsync(realm =>
			{
				realm.Write(() =>
				{
					// The realm query filters by SessionId. ToList then materializes the matches,
					// so the ordering by Id and FirstOrDefault run in memory and pick the match
					// with the largest Id.
					var attempt = realm.All<RealmSynchronizationSessionAttempt>()
						.Where(a => a.SessionId == synchronizationHandle.SynchronizationSessionId)
						.ToList()
						.OrderByDescending(a => a.Id)
						.FirstOrDefault();
					attempt.Succeeded = true;
					attempt.SynchronizationEndDate = DateTimeOffset.Now;
				});
			});
		}

		private Task MarkSynchronizationSessionAttemptAsUnsucessful(IProjectContext projectContext, ISynchronizationHandle synchronizationHandle, Exception exception)
		{
			// A cancellation is stored as fixed text. Any other exception stores its full
			// ToString, passed through LimitLength with 5000 as the bound.
			var reason = exception is OperationCanceledException ? "Operation canceled" : exception.ToString().LimitLength(5000);
			return projectContext.ProjectMetaDataRealmService.ExecuteInRealmThreadAsync(realm =>
			{
				realm.Write(() =>
				{
					var attempt = realm.All<RealmSynchronizationSessionAttempt>()
						.Where(a => a.SessionId == synchronizationHandle.SynchronizationSessionId)
						.ToList()
						.OrderByDescending(a => a.Id)
						.FirstOrDefault();
					attempt.Succeeded = false;
					// The end date is cleared on failure, so only succeeded attempts carry one.
					attempt.SynchronizationEndDate = null;
					attempt.SetMetadataProperty("syncFailureReason", reason);
				});
			});
		}

		/// <summary>
		/// Also used by PersistSynchronizationOptionsAsync. For options with a threshold of 30, the
		/// JSON holds SynchronizationMode as its enum member name (via StringEnumConverter) and
		/// ClosedItemRelatedResourcesRetentionThreshold as 30, and a null threshold is written as
		/// null.
		/// </summary>
		internal static RealmStorageValue ConvertSynchronizationOptionsToRealmStorageValue(SynchronizationOptions synchronizationOptions, IEnumConverter<StorageValueDataType> storageValueDataTypeEnumConverter)
		{
			// DataType is set to String because Value holds JSON text produced from the private
			// mapper.
			return new RealmStorageValue
			{
				Key = _projectSynchronizationOptionsStorageKey,
				DataType = storageValueDataTypeEnumConverter.ToString(StorageValueDataType.String),
				Value = JsonConvert.SerializeObject(SynchronizationOptionsStorageJsonMapper.From(synchronizationOptions))
			};
		}

		private static SynchronizationOptions ConvertRealmStorageValueToSynchronizationOptions(RealmStorageValue storageValue)
		{
			// Rejects a null value, or one stored under another key, before parsing, so only the
			// options record is ever deserialized.
			if (storageValue?.Key != _projectSynchronizationOptionsStorageKey)
				throw new Exception("Incorrect storage key");
			return JsonConvert.DeserializeObject<SynchronizationOptionsStorageJsonMapper>(storageValue.Value).ToSynchronizationOptions();
		}

		/// <summary>
		/// A private JSON shape that separates the stored text from SynchronizationOptions. Only
		/// these two properties round-trip, and the mode is written by name, so reordering enum
		/// members leaves stored data readable.
		/// </summary>
		private class SynchronizationOptionsStorageJsonMapper
		{
			[JsonProperty]
			[JsonConverter(typeof(StringEnumConverter))]
			public ProjectSynchronizationMode SynchronizationMode { get; set; }

			[JsonProperty]
			public int? ClosedItemRelatedResourcesRetentionThreshold { get; set; }

			/// <summary>
			/// Copies exactly the two fields that ToSynchronizationOptions restores, so a value
			/// survives a write followed by a read unchanged.
			/// </summary>
			public static SynchronizationOptionsStorageJsonMapper From(SynchronizationOptions synchronizationOptions)
			{
				return new SynchronizationOptionsStorageJsonMapper
				{
					SynchronizationMode = synchronizationOptions.SynchronizationMode,
					ClosedItemRelatedResourcesRetentionThreshold = synchronizationOptions.ClosedItemRelatedResourcesRetentionThreshold
				};
			}

			public SynchronizationOptions ToSynchronizationOptions()
			{
				return new SynchronizationOptions
				{
					SynchronizationMode = SynchronizationMode,
					ClosedItemRelatedResourcesRetentionThreshold = ClosedItemRelatedResourcesRetentionThreshold
				};
			}
		}
	}
}
