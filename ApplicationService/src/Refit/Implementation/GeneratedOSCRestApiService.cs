/*
 * Implements the camera REST interface on top of Refit. Each method packs its arguments into an
 * object array and asks the request builder for a request function, keyed by method name and
 * parameter types. It then invokes that function with the shared HttpClient and awaits the typed
 * result. Every operation appears twice, once as a public method and once as an explicit interface
 * implementation. Callers going through the interface reach the explicit ones.
 */
namespace Refit.Implementation {
    // These attributes keep the class out of code coverage figures and make the debugger treat it
    // as non-user code, so stepping passes over it. They also hide it from editor completion.
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [ApplicationServiceRefitInternalGenerated.Preserve]
    [global::System.Reflection.Obfuscation(Exclude=true)]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    #pragma warning disable
    internal static class Generated
    {
        /// <inheritdoc />
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [ApplicationServiceRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        private class ApplicationServiceMediaExternalCameraOSCOSCRestApiControllerIOSCRestApiService : global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.IOSCRestApiService
        {
            /// <summary>
            /// Turns a method name plus parameter types into a function that sends the HTTP request
            /// and returns the response as a boxed task. It is supplied once through the
            /// constructor and never replaced.
            /// </summary>
            private readonly global::Refit.IRequestBuilder requestBuilder;
            /// <inheritdoc />
            public ApplicationServiceMediaExternalCameraOSCOSCRestApiControllerIOSCRestApiService(global::System.Net.Http.HttpClient client, global::Refit.IRequestBuilder requestBuilder)
            {
                // Exposed as the Client property, so every request function below is invoked with
                // this same HttpClient and whatever base address and headers it carries.
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <inheritdoc />
            public global::System.Net.Http.HttpClient Client { get; }

            /// <inheritdoc />
            public async global::System.Threading.Tasks.Task<global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.CameraInfoJsonMapper> GetCameraInfoAsync()
            {
                // The method has no parameters, so the argument array is empty. Its order must
                // match the parameter types handed to the builder on the next line.
                var arguments = new object[] {  };
                // The builder is asked again on every call; nothing is cached in this class.
                // Type.EmptyTypes selects the parameterless method of this name.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetCameraInfoAsync", global::System.Type.EmptyTypes );
                try
                {
                    // The function returns object, so its result is cast to the task type matching
                    // this method's return. ConfigureAwait(false) lets the continuation run
                    // without going back to the caller's synchronization context.
                    return await ((global::System.Threading.Tasks.Task<global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.CameraInfoJsonMapper>)______func(Client, arguments)).ConfigureAwait(false);
                }
                catch(global::System.Exception ex)
                {
                    throw ex;
                }
            }


            /// <inheritdoc />
            public async global::System.Threading.Tasks.Task<global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.CameraStateApiResponseJsonMapper> GetCameraStateAsync()
            {
                // Follows the same pattern as the camera info call and differs only in the method
                // name and the response type it is read into.
                var arguments = new object[] {  };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetCameraStateAsync", global::System.Type.EmptyTypes );
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.CameraStateApiResponseJsonMapper>)______func(Client, arguments)).ConfigureAwait(false);
                }
                catch(global::System.Exception ex)
                {
                    throw ex;
                }
            }


            /// <inheritdoc />
            public async global::System.Threading.Tasks.Task<global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.CommandResponseJsonMapper> ExecuteCommandAsync(global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.CommandRequestJsonMapper command)
            {
                // The single command argument sits at index zero, matching the one entry in the
                // type array used to pick the method.
                var arguments = new object[] { command };
                // The type array is a static field declared after this method. Static
                // initialization finishes before the first call, so the array is already filled
                // here.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("ExecuteCommandAsync", ______typeParameters);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.CommandResponseJsonMapper>)______func(Client, arguments)).ConfigureAwait(false);
                }
                catch(global::System.Exception ex)
                {
                    throw ex;
                }
            }
            /// <summary>
            /// Holds the parameter types for the public ExecuteCommandAsync. The explicit version
            /// below uses its own array with the same content.
            /// </summary>
            static readonly global::System.Type[] ______typeParameters = new global::System.Type[] { typeof(global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.CommandRequestJsonMapper)};


            /// <inheritdoc />
            public async global::System.Threading.Tasks.Task<global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.CommandResponseJsonMapper> GetCommandStatusAsync(global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.CommandStatusRequestJsonMapper commandStatus)
            {
                // The status request is passed through unchanged as the only argument. What
                // happens with a null value is left to the request function.
                var arguments = new object[] { commandStatus };
                // Looked up by name and by the single status request type, so this resolves to the
                // interface's status method, not to the command method with the same response
                // type.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetCommandStatusAsync", ______typeParameters0);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.CommandResponseJsonMapper>)______func(Client, arguments)).ConfigureAwait(false);
                }
                catch(global::System.Exception ex)
                {
                    throw ex;
                }
            }
            /// <summary>
            /// Holds the parameter types for the public GetCommandStatusAsync lookup.
            /// </summary>
            static readonly global::System.Type[] ______typeParameters0 = new global::System.Type[] { typeof(global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.CommandStatusRequestJsonMapper)};

            /// <inheritdoc />
            async global::System.Threading.Tasks.Task<global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.CameraInfoJsonMapper> global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.IOSCRestApiService.GetCameraInfoAsync()
            {
                // This is an explicit interface implementation. A call made through
                // IOSCRestApiService lands here rather than on the public method above, though
                // both send the same request.
                var arguments = new object[] {  };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetCameraInfoAsync", global::System.Type.EmptyTypes );
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.CameraInfoJsonMapper>)______func(Client, arguments)).ConfigureAwait(false);
                }
                catch(global::System.Exception ex)
                {
                    throw ex;
                }
            }

            /// <inheritdoc />
            async global::System.Threading.Tasks.Task<global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.CameraStateApiResponseJsonMapper> global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.IOSCRestApiService.GetCameraStateAsync()
            {
                // Serves callers holding the interface type and mirrors the public state call.
                var arguments = new object[] {  };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetCameraStateAsync", global::System.Type.EmptyTypes );
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.CameraStateApiResponseJsonMapper>)______func(Client, arguments)).ConfigureAwait(false);
                }
                catch(global::System.Exception ex)
                {
                    throw ex;
                }
            }

            /// <inheritdoc />
            async global::System.Threading.Tasks.Task<global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.CommandResponseJsonMapper> global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.IOSCRestApiService.ExecuteCommandAsync(global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.CommandRequestJsonMapper command)
            {
                // The argument order and types match the public ExecuteCommandAsync, so both
                // lookups resolve to the same interface method.
                var arguments = new object[] { command };
                // This lookup uses its own type array, declared just below, instead of the public
                // method's array.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("ExecuteCommandAsync", ______typeParameters1);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.CommandResponseJsonMapper>)______func(Client, arguments)).ConfigureAwait(false);
                }
                catch(global::System.Exception ex)
                {
                    throw ex;
                }
            }

            /// <summary>
            /// Holds the same single type as the earlier command array but is kept separate for
            /// this method.
            /// </summary>
            static readonly global::System.Type[] ______typeParameters1 = new global::System.Type[] { typeof(global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.CommandRequestJsonMapper)};

            /// <inheritdoc />
            async global::System.Threading.Tasks.Task<global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.CommandResponseJsonMapper> global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.IOSCRestApiService.GetCommandStatusAsync(global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.CommandStatusRequestJsonMapper commandStatus)
            {
                // The status request is packed exactly as in the public version, as the only
                // argument at index zero.
                var arguments = new object[] { commandStatus };
                // Resolves to the same interface status method as the public version, through this
                // method's own type array.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetCommandStatusAsync", ______typeParameters2);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.CommandResponseJsonMapper>)______func(Client, arguments)).ConfigureAwait(false);
                }
                catch(global::System.Exception ex)
                {
                    throw ex;
                }
            }

            /// <summary>
            /// Holds the parameter types used only by the explicit GetCommandStatusAsync lookup.
            /// </summary>
            static readonly global::System.Type[] ______typeParameters2 = new global::System.Type[] { typeof(global::ApplicationService.Media.ExternalCamera.OSC.OSCRestApiController.CommandStatusRequestJsonMapper)};
        }
    }
}
#pragma warning restore

// Don't move the namespace or Roslyn puts it in a weird place:
// ReSharper disable once CheckNamespace
namespace ApplicationServiceRefitInternalGenerated
{
    // Since this will be embedded into every library using Refit, we exclude a compiler warning
    #pragma warning disable 1591
    [global::System.AttributeUsage (global::System.AttributeTargets.Class |
                        global::System.AttributeTargets.Struct |
                        global::System.AttributeTargets.Enum |
                        global::System.AttributeTargets.Constructor |
                        global::System.AttributeTargets.Method |
                        global::System.AttributeTargets.Property |
                        global::System.AttributeTargets.Field |
                        global::System.AttributeTargets.Event |
                        global::System.AttributeTargets.Interface |
                        global::System.AttributeTargets.Delegate)]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    sealed class PreserveAttribute : global::System.Attribute
    {
        /// <summary>
        /// Whether all members should be preserved
        /// </summary>
        public bool AllMembers;
        /// <summary>
        /// Whether the member should be conditionally preserved
        /// </summary>
        public bool Conditional;
    }
    #pragma warning restore 1591
}
