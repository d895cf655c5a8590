/*
 * Implements six Refit client interfaces for the synchronization component, one class for each, by
 * turning every interface call into an HTTP request. Each class gets a shared HttpClient and a
 * Refit IRequestBuilder at construction. Each method packs its parameters into an object array and
 * asks the builder for the delegate that matches the method name and parameter types. It then
 * invokes that delegate with the client and the array, casts the returned object to the declared
 * Task type and awaits it. Every interface method appears twice, as a public method and as an
 * explicit interface implementation, with the same body. A marker attribute at the end tags these
 * classes for linkers that honour it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Refit;

#pragma warning disable
namespace Refit.Implementation
{
/// <summary>
/// Static container holding the client classes. It and its members are hidden from editor
/// completion and left out of code coverage. Because they count as non-user code, a debugger set to
/// Just My Code steps over them, and exceptions show at the caller's await instead.
/// </summary>
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
[global::TalreRen.RDrive.SynchronizationRefitInternalGenerated.PreserveAttribute]
[EditorBrowsable(EditorBrowsableState.Never)]
[Obfuscation(Exclude=true)]
internal static class Generated
{
    /// <summary>
    /// Installation client: sends a project code and a device info wrapper, and awaits an
    /// InstallationJsonMapper deserialized from the response. The HttpClient needs whatever base
    /// address and handlers these requests expect. The request builder must be the one built for
    /// IInstallationRestAPI, because the method names below are looked up on it.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::TalreRen.RDrive.SynchronizationRefitInternalGenerated.PreserveAttribute]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obfuscation(Exclude=true)]
    class SnagRRDriveSynchronizationImplementationInstallationRestAPIInstallationServiceIInstallationRestAPI : global::TalreRen.RDrive.Synchronization.Implementation.Installation.RestAPIInstallationService.IInstallationRestAPI
    {
        /// <summary>
        /// Builder that holds what Refit read from the interface's attributes (routes, headers,
        /// parameter handling). It is queried by method name on every call and never replaced after
        /// construction.
        /// </summary>
        private readonly IRequestBuilder requestBuilder;
        /// <summary>
        /// HttpClient handed to every request delegate, so its base address, default headers and
        /// timeout apply to all calls made by this instance.
        /// </summary>
        public HttpClient Client { get; }
        /// <summary>
        /// Stores both dependencies without checks, so a null client or builder is not rejected
        /// here.
        /// </summary>
        public SnagRRDriveSynchronizationImplementationInstallationRestAPIInstallationServiceIInstallationRestAPI(HttpClient client, IRequestBuilder requestBuilder)
        {
            Client = client;
            this.requestBuilder = requestBuilder;
        }
        /// <inheritdoc />
        public async Task<global::TalreRen.RDrive.Synchronization.Implementation.Installation.RestAPIInstallationService.InstallationJsonMapper> CreateInstallationAsync(string projectCode, global::TalreRen.RDrive.Synchronization.Implementation.Installation.RestAPIInstallationService.DeviceInfoWrapperJsonMapper deviceInfoWrapper, System.Threading.CancellationToken cancellationToken)
        {
            // The array must follow the interface's parameter order, because the delegate reads
            // arguments by position against the type list. Here index 0 is projectCode, index 1 is
            // deviceInfoWrapper and index 2 is the CancellationToken, which Refit uses to cancel
            // the send rather than as request data.
            var arguments = new object[] { projectCode,deviceInfoWrapper,cancellationToken };
            // Refit finds the interface method named CreateInstallationAsync whose parameter types
            // equal this array. It returns a delegate that builds the request, sends it on the
            // client and deserializes the reply. This lookup is requested again on every call.
            var func = requestBuilder.BuildRestResultFuncForMethod("CreateInstallationAsync", ______typeParameters );

            try 
            {
                // The delegate is typed to return object, so the result is cast to the Task the
                // interface declares. If the interface's return type changed without this cast,
                // the call would throw InvalidCastException here.
                var result = (global::System.Threading.Tasks.Task<global::TalreRen.RDrive.Synchronization.Implementation.Installation.RestAPIInstallationService.InstallationJsonMapper>)func(Client, arguments);
                // ConfigureAwait(false) resumes without the caller's synchronization context, so a
                // UI thread that blocks on this call does not wait on itself.
                return await result.ConfigureAwait(false);
            } 
            catch(Exception ex) 
            {
                // A bare throw rethrows the original exception with its stack trace intact.
                // Callers therefore see Refit's exceptions unchanged, such as ApiException for an
                // error status or a cancellation exception when the token fires.
                throw;
            }
        }
        /// <summary>
        /// Explicit implementation, reached when the object is used through the interface, which is
        /// how Refit's RestService hands it out. It mirrors the public method but reads its own
        /// type array, so any change to one body must be copied to the other.
        /// </summary>
        async Task<global::TalreRen.RDrive.Synchronization.Implementation.Installation.RestAPIInstallationService.InstallationJsonMapper> global::TalreRen.RDrive.Synchronization.Implementation.Installation.RestAPIInstallationService.IInstallationRestAPI.CreateInstallationAsync(string projectCode, global::TalreRen.RDrive.Synchronization.Implementation.Installation.RestAPIInstallationService.DeviceInfoWrapperJsonMapper deviceInfoWrapper, System.Threading.CancellationToken cancellationToken)
        {
            var arguments = new object[] { projectCode,deviceInfoWrapper,cancellationToken };
            // ______typeParameters0 lists the same three types as ______typeParameters, so both
            // paths resolve to the same interface method.
            var func = requestBuilder.BuildRestResultFuncForMethod("CreateInstallationAsync", ______typeParameters0 );

            try 
            {
                var result = (global::System.Threading.Tasks.Task<global::TalreRen.RDrive.Synchronization.Implementation.Installation.RestAPIInstallationService.InstallationJsonMapper>)func(Client, arguments);
                return await result.ConfigureAwait(false);
            } 
            catch(Exception ex) 
            {
                throw;
            }
        }
        /// <summary>
        /// Parameter types in declaration order, used only to pick the interface method during
        /// lookup. They must stay aligned with the arguments arrays built in both methods.
        /// </summary>
        static readonly Type[] ______typeParameters = new global::System.Type[] { typeof(string), typeof(global::TalreRen.RDrive.Synchronization.Implementation.Installation.RestAPIInstallationService.DeviceInfoWrapperJsonMapper), typeof(global::System.Threading.CancellationToken) };
        static readonly Type[] ______typeParameters0 = new global::System.Type[] { typeof(string), typeof(global::TalreRen.RDrive.Synchronization.Implementation.Installation.RestAPIInstallationService.DeviceInfoWrapperJsonMapper), typeof(global::System.Threading.CancellationToken) };
    }

    /// <summary>
    /// Pull client. It returns the raw HttpResponseMessage instead of a deserialized object, so the
    /// caller reads the body itself and owns disposing the response.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::TalreRen.RDrive.SynchronizationRefitInternalGenerated.PreserveAttribute]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obfuscation(Exclude=true)]
    class SnagRRDriveSynchronizationImplementationPullRestAPIPullDataServiceIPullRestAPI : global::TalreRen.RDrive.Synchronization.Implementation.Pull.RestAPIPullDataService.IPullRestAPI
    {
        private readonly IRequestBuilder requestBuilder;
        public HttpClient Client { get; }
        public SnagRRDriveSynchronizationImplementationPullRestAPIPullDataServiceIPullRestAPI(HttpClient client, IRequestBuilder requestBuilder)
        {
            Client = client;
            this.requestBuilder = requestBuilder;
        }
        /// <inheritdoc />
        public async Task<global::System.Net.Http.HttpResponseMessage> PullDataAsync(string projectCode, string sessionId, global::System.Collections.Generic.IDictionary<string, string> headers, System.Threading.CancellationToken cancellationToken)
        {
            // Traced example: PullDataAsync("P1", "S1", headers, token) yields { "P1", "S1",
            // headers, token }. That matches string, string, IDictionary<string, string>,
            // CancellationToken in the type array. The dictionary is passed as given, and the
            // interface's attributes decide how its entries reach the request.
            var arguments = new object[] { projectCode,sessionId,headers,cancellationToken };
            var func = requestBuilder.BuildRestResultFuncForMethod("PullDataAsync", ______typeParameters );

            try 
            {
                // Casting to Task<HttpResponseMessage> requires the interface to keep that exact
                // return type.
                var result = (global::System.Threading.Tasks.Task<global::System.Net.Http.HttpResponseMessage>)func(Client, arguments);
                return await result.ConfigureAwait(false);
            } 
            catch(Exception ex) 
            {
                throw;
            }
        }
        /// <summary>
        /// Interface path for PullDataAsync; it sends the same request as the public method above.
        /// </summary>
        async Task<global::System.Net.Http.HttpResponseMessage> global::TalreRen.RDrive.Synchronization.Implementation.Pull.RestAPIPullDataService.IPullRestAPI.PullDataAsync(string projectCode, string sessionId, global::System.Collections.Generic.IDictionary<string, string> headers, System.Threading.CancellationToken cancellationToken)
        {
            var arguments = new object[] { projectCode,sessionId,headers,cancellationToken };
            var func = requestBuilder.BuildRestResultFuncForMethod("PullDataAsync", ______typeParameters0 );

            try 
            {
                var result = (global::System.Threading.Tasks.Task<global::System.Net.Http.HttpResponseMessage>)func(Client, arguments);
                return await result.ConfigureAwait(false);
            } 
            catch(Exception ex) 
            {
                throw;
            }
        }
        /// <summary>
        /// Four entries, one per parameter. Adding a parameter to the interface means adding its
        /// type here and in ______typeParameters0, and its value to both arguments arrays at the
        /// same position.
        /// </summary>
        static readonly Type[] ______typeParameters = new global::System.Type[] { typeof(string), typeof(string), typeof(global::System.Collections.Generic.IDictionary<string, string>), typeof(global::System.Threading.CancellationToken) };
        static readonly Type[] ______typeParameters0 = new global::System.Type[] { typeof(string), typeof(string), typeof(global::System.Collections.Generic.IDictionary<string, string>), typeof(global::System.Threading.CancellationToken) };
    }

    /// <summary>
    /// Push client: sends a SyncPushDTO for a project and session, and awaits a SyncPushResultDTO
    /// deserialized from the response.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::TalreRen.RDrive.SynchronizationRefitInternalGenerated.PreserveAttribute]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obfuscation(Exclude=true)]
    class SnagRRDriveSynchronizationImplementationPushRestAPIPushDataServiceIPushRestAPI : global::TalreRen.RDrive.Synchronization.Implementation.Push.RestAPIPushDataService.IPushRestAPI
    {
        private readonly IRequestBuilder requestBuilder;
        public HttpClient Client { get; }
        public SnagRRDriveSynchronizationImplementationPushRestAPIPushDataServiceIPushRestAPI(HttpClient client, IRequestBuilder requestBuilder)
        {
            Client = client;
            this.requestBuilder = requestBuilder;
        }
        /// <inheritdoc />
        public async Task<global::CoreWebApi.Sync.SyncPushResultDTO> PushDataAsync(string projectCode, string sessionId, global::CoreWebApi.Sync.SyncPushDTO syncPushDTO, System.Threading.CancellationToken cancellationToken)
        {
            // syncPushDTO travels as an ordinary element at index 2. Whether and how it becomes
            // the request body is decided by the interface's attributes as read by the builder.
            var arguments = new object[] { projectCode,sessionId,syncPushDTO,cancellationToken };
            var func = requestBuilder.BuildRestResultFuncForMethod("PushDataAsync", ______typeParameters );

            try 
            {
                // The result is cast to Task<SyncPushResultDTO>, so a reply that cannot be
                // deserialized into that type fails inside the awaited task and is rethrown below.
                var result = (global::System.Threading.Tasks.Task<global::CoreWebApi.Sync.SyncPushResultDTO>)func(Client, arguments);
                return await result.ConfigureAwait(false);
            } 
            catch(Exception ex) 
            {
                throw;
            }
        }
        async Task<global::CoreWebApi.Sync.SyncPushResultDTO> global::TalreRen.RDrive.Synchronization.Implementation.Push.RestAPIPushDataService.IPushRestAPI.PushDataAsync(string projectCode, string sessionId, global::CoreWebApi.Sync.SyncPushDTO syncPushDTO, System.Threading.CancellationToken cancellationToken)
        {
            var arguments = new object[] { projectCode,sessionId,syncPushDTO,cancellationToken };
            var func = requestBuilder.BuildRestResultFuncForMethod("PushDataAsync", ______typeParameters0 );

            try 
            {
                // As in the public method, this cast must match the Task<SyncPushResultDTO>
                // declared on the interface.
                var result = (global::System.Threading.Tasks.Task<global::CoreWebApi.Sync.SyncPushResultDTO>)func(Client, arguments);
                return await result.ConfigureAwait(false);
            } 
            catch(Exception ex) 
            {
                throw;
            }
        }
        /// <summary>
        /// Both arrays describe string, string, SyncPushDTO, CancellationToken and must keep that
        /// order to match the interface and the arguments arrays.
        /// </summary>
        static readonly Type[] ______typeParameters = new global::System.Type[] { typeof(string), typeof(string), typeof(global::CoreWebApi.Sync.SyncPushDTO), typeof(global::System.Threading.CancellationToken) };
        static readonly Type[] ______typeParameters0 = new global::System.Type[] { typeof(string), typeof(string), typeof(global::CoreWebApi.Sync.SyncPushDTO), typeof(global::System.Threading.CancellationToken) };
    }

    /// <summary>
    /// Resource download client with two operations. The first fetches a
    /// ResourceConfigurationJsonMapper for a set of resource types. The second returns the raw
    /// HttpResponseMessage for those types plus a query parameter object. Its four type arrays form
    /// two matching pairs, one pair per operation.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::TalreRen.RDrive.SynchronizationRefitInternalGenerated.PreserveAttribute]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obfuscation(Exclude=true)]
    class SnagRRDriveSynchronizationImplementationResourceRestAPIResourceDownloadServiceIResourceDownloadRestAPI : global::TalreRen.RDrive.Synchronization.Implementation.Resource.RestAPIResourceDownloadService.IResourceDownloadRestAPI
    {
        private readonly IRequestBuilder requestBuilder;
        public HttpClient Client { get; }
        public SnagRRDriveSynchronizationImplementationResourceRestAPIResourceDownloadServiceIResourceDownloadRestAPI(HttpClient client, IRequestBuilder requestBuilder)
        {
            Client = client;
            this.requestBuilder = requestBuilder;
        }
        /// <inheritdoc />
        public async Task<global::TalreRen.RDrive.Synchronization.Implementation.Resource.RestAPIResourceDownloadService.ResourceConfigurationJsonMapper> GetResourcesDownloadConfigAsync(string projectCode, string sessionId, string[] resourceTypes, System.Threading.CancellationToken cancellationToken)
        {
            // The resource type array is held as one element at index 2, not spread out, so the
            // builder receives the whole array as a single argument.
            var arguments = new object[] { projectCode,sessionId,resourceTypes,cancellationToken };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetResourcesDownloadConfigAsync", ______typeParameters );

            try 
            {
                var result = (global::System.Threading.Tasks.Task<global::TalreRen.RDrive.Synchronization.Implementation.Resource.RestAPIResourceDownloadService.ResourceConfigurationJsonMapper>)func(Client, arguments);
                return await result.ConfigureAwait(false);
            } 
            catch(Exception ex) 
            {
                throw;
            }
        }
        /// <inheritdoc />
        public async Task<global::System.Net.Http.HttpResponseMessage> GetResourcesAsync(string projectCode, string sessionId, string[] resourceTypes, global::TalreRen.RDrive.Synchronization.Implementation.Resource.RestAPIResourceDownloadService.ResourceDownloadQueryParams parameters, System.Threading.CancellationToken cancellationToken)
        {
            // Five elements here, with the ResourceDownloadQueryParams object at index 3, between
            // resourceTypes and the token.
            var arguments = new object[] { projectCode,sessionId,resourceTypes,parameters,cancellationToken };
            // ______typeParameters0 has five entries and must match GetResourcesAsync's signature
            // exactly, including the query parameter type.
            var func = requestBuilder.BuildRestResultFuncForMethod("GetResourcesAsync", ______typeParameters0 );

            try 
            {
                // The raw response is returned undisposed, as with PullDataAsync, so the caller
                // must dispose it after reading the content.
                var result = (global::System.Threading.Tasks.Task<global::System.Net.Http.HttpResponseMessage>)func(Client, arguments);
                return await result.ConfigureAwait(false);
            } 
            catch(Exception ex) 
            {
                throw;
            }
        }
        /// <summary>
        /// Interface path for the configuration call. It uses ______typeParameters1, which lists
        /// the same types as ______typeParameters.
        /// </summary>
        async Task<global::TalreRen.RDrive.Synchronization.Implementation.Resource.RestAPIResourceDownloadService.ResourceConfigurationJsonMapper> global::TalreRen.RDrive.Synchronization.Implementation.Resource.RestAPIResourceDownloadService.IResourceDownloadRestAPI.GetResourcesDownloadConfigAsync(string projectCode, string sessionId, string[] resourceTypes, System.Threading.CancellationToken cancellationToken)
        {
            var arguments = new object[] { projectCode,sessionId,resourceTypes,cancellationToken };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetResourcesDownloadConfigAsync", ______typeParameters1 );

            try 
            {
                var result = (global::System.Threading.Tasks.Task<global::TalreRen.RDrive.Synchronization.Implementation.Resource.RestAPIResourceDownloadService.ResourceConfigurationJsonMapper>)func(Client, arguments);
                return await result.ConfigureAwait(false);
            } 
            catch(Exception ex) 
            {
                throw;
            }
        }
        /// <summary>
        /// Interface path for GetResourcesAsync. It uses ______typeParameters2, which lists the
        /// same types as ______typeParameters0.
        /// </summary>
        async Task<global::System.Net.Http.HttpResponseMessage> global::TalreRen.RDrive.Synchronization.Implementation.Resource.RestAPIResourceDownloadService.IResourceDownloadRestAPI.GetResourcesAsync(string projectCode, string sessionId, string[] resourceTypes, global::TalreRen.RDrive.Synchronization.Implementation.Resource.RestAPIResourceDownloadService.ResourceDownloadQueryParams parameters, System.Threading.CancellationToken cancellationToken)
        {
            var arguments = new object[] { projectCode,sessionId,resourceTypes,parameters,cancellationToken };
            // Only the type array index differs from the public method; the name and types resolve
            // to the same interface method.
            var func = requestBuilder.BuildRestResultFuncForMethod("GetResourcesAsync", ______typeParameters2 );

            try 
            {
                var result = (global::System.Threading.Tasks.Task<global::System.Net.Http.HttpResponseMessage>)func(Client, arguments);
                return await result.ConfigureAwait(false);
            } 
            catch(Exception ex) 
            {
                throw;
            }
        }
        /// <summary>
        /// ______typeParameters and ______typeParameters1 serve GetResourcesDownloadConfigAsync,
        /// while ______typeParameters0 and ______typeParameters2 serve GetResourcesAsync. When
        /// renumbering, keep each pair identical.
        /// </summary>
        static readonly Type[] ______typeParameters = new global::System.Type[] { typeof(string), typeof(string), typeof(string[]), typeof(global::System.Threading.CancellationToken) };
        static readonly Type[] ______typeParameters0 = new global::System.Type[] { typeof(string), typeof(string), typeof(string[]), typeof(global::TalreRen.RDrive.Synchronization.Implementation.Resource.RestAPIResourceDownloadService.ResourceDownloadQueryParams), typeof(global::System.Threading.CancellationToken) };
        static readonly Type[] ______typeParameters1 = new global::System.Type[] { typeof(string), typeof(string), typeof(string[]), typeof(global::System.Threading.CancellationToken) };
        static readonly Type[] ______typeParameters2 = new global::System.Type[] { typeof(string), typeof(string), typeof(string[]), typeof(global::TalreRen.RDrive.Synchronization.Implementation.Resource.RestAPIResourceDownloadService.ResourceDownloadQueryParams), typeof(global::System.Threading.CancellationToken) };
    }

    /// <summary>
    /// Resource upload client: sends a ResourceWrapperJsonMapper for a project and session, and
    /// awaits the ResourceStorageWrapperJsonMapper deserialized from the reply.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::TalreRen.RDrive.SynchronizationRefitInternalGenerated.PreserveAttribute]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obfuscation(Exclude=true)]
    class SnagRRDriveSynchronizationImplementationResourceRestAPIResourceUploadServiceIResourceUploadRestAPI : global::TalreRen.RDrive.Synchronization.Implementation.Resource.RestAPIResourceUploadService.IResourceUploadRestAPI
    {
        private readonly IRequestBuilder requestBuilder;
        public HttpClient Client { get; }
        public SnagRRDriveSynchronizationImplementationResourceRestAPIResourceUploadServiceIResourceUploadRestAPI(HttpClient client, IRequestBuilder requestBuilder)
        {
            Client = client;
            this.requestBuilder = requestBuilder;
        }
        /// <inheritdoc />
        public async Task<global::TalreRen.RDrive.Synchronization.Implementation.Resource.RestAPIResourceUploadService.ResourceStorageWrapperJsonMapper> GetResourceUploadConfigurationsAsync(string projectCode, string sessionId, global::TalreRen.RDrive.Synchronization.Implementation.Resource.RestAPIResourceUploadService.ResourceWrapperJsonMapper resource, System.Threading.CancellationToken cancellationToken)
        {
            // The resource wrapper sits at index 2, matching the third entry of both type arrays
            // below. The token is last, as in every method here.
            var arguments = new object[] { projectCode,sessionId,resource,cancellationToken };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetResourceUploadConfigurationsAsync", ______typeParameters );

            try 
            {
                // Deserialization into ResourceStorageWrapperJsonMapper happens inside the
                // delegate's task, so parse errors surface at the await and pass through the
                // rethrow unchanged.
                var result = (global::System.Threading.Tasks.Task<global::TalreRen.RDrive.Synchronization.Implementation.Resource.RestAPIResourceUploadService.ResourceStorageWrapperJsonMapper>)func(Client, arguments);
                return await result.ConfigureAwait(false);
            } 
            catch(Exception ex) 
            {
                throw;
            }
        }
        async Task<global::TalreRen.RDrive.Synchronization.Implementation.Resource.RestAPIResourceUploadService.ResourceStorageWrapperJsonMapper> global::TalreRen.RDrive.Synchronization.Implementation.Resource.RestAPIResourceUploadService.IResourceUploadRestAPI.GetResourceUploadConfigurationsAsync(string projectCode, string sessionId, global::TalreRen.RDrive.Synchronization.Implementation.Resource.RestAPIResourceUploadService.ResourceWrapperJsonMapper resource, System.Threading.CancellationToken cancellationToken)
        {
            var arguments = new object[] { projectCode,sessionId,resource,cancellationToken };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetResourceUploadConfigurationsAsync", ______typeParameters0 );

            try 
            {
                var result = (global::System.Threading.Tasks.Task<global::TalreRen.RDrive.Synchronization.Implementation.Resource.RestAPIResourceUploadService.ResourceStorageWrapperJsonMapper>)func(Client, arguments);
                return await result.ConfigureAwait(false);
            } 
            catch(Exception ex) 
            {
                throw;
            }
        }
        /// <summary>
        /// Both arrays list string, string, ResourceWrapperJsonMapper, CancellationToken, one for
        /// each of the two implementations.
        /// </summary>
        static readonly Type[] ______typeParameters = new global::System.Type[] { typeof(string), typeof(string), typeof(global::TalreRen.RDrive.Synchronization.Implementation.Resource.RestAPIResourceUploadService.ResourceWrapperJsonMapper), typeof(global::System.Threading.CancellationToken) };
        static readonly Type[] ______typeParameters0 = new global::System.Type[] { typeof(string), typeof(string), typeof(global::TalreRen.RDrive.Synchronization.Implementation.Resource.RestAPIResourceUploadService.ResourceWrapperJsonMapper), typeof(global::System.Threading.CancellationToken) };
    }

    /// <summary>
    /// Session client: sends an InstallationJsonMapper under a project code and awaits a
    /// SynchronizationSessionJsonMapper. The parameter type is the InstallationJsonMapper nested in
    /// the session service, a different type from the one the installation client returns.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::TalreRen.RDrive.SynchronizationRefitInternalGenerated.PreserveAttribute]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obfuscation(Exclude=true)]
    class SnagRRDriveSynchronizationImplementationSessionRestAPISynchronizationSessionServiceISynchronizationSessionRestAPI : global::TalreRen.RDrive.Synchronization.Implementation.Session.RestAPISynchronizationSessionService.ISynchronizationSessionRestAPI
    {
        private readonly IRequestBuilder requestBuilder;
        public HttpClient Client { get; }
        public SnagRRDriveSynchronizationImplementationSessionRestAPISynchronizationSessionServiceISynchronizationSessionRestAPI(HttpClient client, IRequestBuilder requestBuilder)
        {
            Client = client;
            this.requestBuilder = requestBuilder;
        }
        /// <inheritdoc />
        public async Task<global::TalreRen.RDrive.Synchronization.Implementation.Session.RestAPISynchronizationSessionService.SynchronizationSessionJsonMapper> CreateSynchronizationSessionAsync(string projectCode, global::TalreRen.RDrive.Synchronization.Implementation.Session.RestAPISynchronizationSessionService.InstallationJsonMapper installationWrapper, System.Threading.CancellationToken cancellationToken)
        {
            // Three elements: the project code, the installation wrapper and the token, in the
            // interface's order.
            var arguments = new object[] { projectCode,installationWrapper,cancellationToken };
            var func = requestBuilder.BuildRestResultFuncForMethod("CreateSynchronizationSessionAsync", ______typeParameters );

            try 
            {
                var result = (global::System.Threading.Tasks.Task<global::TalreRen.RDrive.Synchronization.Implementation.Session.RestAPISynchronizationSessionService.SynchronizationSessionJsonMapper>)func(Client, arguments);
                return await result.ConfigureAwait(false);
            } 
            catch(Exception ex) 
            {
                throw;
            }
        }
        async Task<global::TalreRen.RDrive.Synchronization.Implementation.Session.RestAPISynchronizationSessionService.SynchronizationSessionJsonMapper> global::TalreRen.RDrive.Synchronization.Implementation.Session.RestAPISynchronizationSessionService.ISynchronizationSessionRestAPI.CreateSynchronizationSessionAsync(string projectCode, global::TalreRen.RDrive.Synchronization.Implementation.Session.RestAPISynchronizationSessionService.InstallationJsonMapper installationWrapper, System.Threading.CancellationToken cancellationToken)
        {
            var arguments = new object[] { projectCode,installationWrapper,cancellationToken };
            // Same lookup as the public method, through ______typeParameters0, so both entry
            // points send the same request.
            var func = requestBuilder.BuildRestResultFuncForMethod("CreateSynchronizationSessionAsync", ______typeParameters0 );

            try 
            {
                var result = (global::System.Threading.Tasks.Task<global::TalreRen.RDrive.Synchronization.Implementation.Session.RestAPISynchronizationSessionService.SynchronizationSessionJsonMapper>)func(Client, arguments);
                return await result.ConfigureAwait(false);
            } 
            catch(Exception ex) 
            {
                throw;
            }
        }
        /// <summary>
        /// Types here name the session service's InstallationJsonMapper. Pointing them at the
        /// installation service's type of the same name would break the lookup.
        /// </summary>
        static readonly Type[] ______typeParameters = new global::System.Type[] { typeof(string), typeof(global::TalreRen.RDrive.Synchronization.Implementation.Session.RestAPISynchronizationSessionService.InstallationJsonMapper), typeof(global::System.Threading.CancellationToken) };
        static readonly Type[] ______typeParameters0 = new global::System.Type[] { typeof(string), typeof(global::TalreRen.RDrive.Synchronization.Implementation.Session.RestAPISynchronizationSessionService.InstallationJsonMapper), typeof(global::System.Threading.CancellationToken) };
    }

}
}
namespace TalreRen.RDrive.SynchronizationRefitInternalGenerated
{
    using global::System;
    using global::System.Reflection;
    /// <summary>
    /// Marker attribute that can be applied to types, members and delegates. Linkers that keep code
    /// tagged with an attribute named Preserve use it so these classes are not trimmed, since Refit
    /// locates them by reflection rather than by direct reference.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.AttributeUsageAttribute(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Enum | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method | global::System.AttributeTargets.Property | global::System.AttributeTargets.Field | global::System.AttributeTargets.Event | global::System.AttributeTargets.Interface | global::System.AttributeTargets.Delegate)]
    sealed class PreserveAttribute : global::System.Attribute
    {
        /// <summary>
        /// AllMembers asks such a linker to keep every member of the tagged item. The uses above
        /// set no fields, so it stays false.
        /// </summary>
        public bool AllMembers;
        /// <summary>
        /// Conditional asks to keep the tagged item only when its containing type is kept. It is
        /// also left unset by the uses above.
        /// </summary>
        public bool Conditional;
    }
}
#pragma warning restore
