/*
 * Talks to a camera's OSC HTTP endpoints through a Refit client and turns the raw JSON replies
 * into the application's camera info, options, state and command status objects. Each public
 * method builds a Refit service from the injected HttpClient factory and sends one or two
 * requests. Where the camera's JSON shapes vary, it maps the replies by hand. Taking a picture is
 * split across two calls: TakePictureAsync returns an execution id, and GetCommandStatusAsync with
 * that id returns a Done result carrying the file URL for camera.takePicture. Every public method
 * routes failures through Intercept, so HTTP 4xx and 5xx replies surface as OSCClientSideException
 * or OSCServerSideException with the camera's error code and message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Common.Extension;
using Refit;

namespace ApplicationService.Media.ExternalCamera.OSC
{
    public class OSCRestApiController : IOSCController
    {
        #region Json Mapper

        /// <summary>
        /// Deserialized directly from the /osc/info reply. The list properties are what the JSON
        /// binds to, and the ICameraInfo enumerables expose those same lists.
        /// </summary>
        public class CameraInfoJsonMapper : ICameraInfo
        {
            [JsonPropertyName("manufacturer")]
            public string Manufacturer { get; set; }

            [JsonPropertyName("model")]
            public string Model { get; set; }

            [JsonPropertyName("serialNumber")]
            public string SerialNumber { get; set; }

            [JsonPropertyName("gps")]
            public bool HasGPS { get; set; }

            [JsonPropertyName("gyro")]
            public bool HasGyro { get; set; }

            [JsonPropertyName("api")]
            public List<string> APIList { get; set; }

            [JsonIgnore]
            public IEnumerable<string> APIs => APIList;

            [JsonPropertyName("apiLevel")]
            public List<int> APILevelList { get; set; }

            [JsonIgnore]
            public IEnumerable<int> APILevels => APILevelList;
        }

        /// <summary>
        /// Raw /osc/state reply. State values stay untyped and are interpreted key by key in
        /// GetCameraStateAsync.
        /// </summary>
        public class CameraStateApiResponseJsonMapper
        {
            [JsonPropertyName("fingerprint")]
            public string Fingerprint { get; set; }

            [JsonPropertyName("state")]
            public IDictionary<string, object> State { get; set; }
        }

        /// <summary>
        /// Has no JSON attributes because it is never deserialized; GetCameraStateAsync fills it
        /// from the untyped state dictionary.
        /// </summary>
        public class CameraStateJsonMapper : ICameraState
        {
            public double BatteryLevel { get; set; }

            public Uri StorageUri { get; set; }

            public IDictionary<string, object> VendorSpecifics { get; set; }
        }

        /// <summary>
        /// Body of /osc/commands/execute: a command name such as camera.getOptions plus its
        /// parameters, which TakePictureAsync leaves null.
        /// </summary>
        public class CommandRequestJsonMapper
        {
            [System.Text.Json.Serialization.JsonPropertyName("name")]
            public string Name { get; set; }

            [System.Text.Json.Serialization.JsonPropertyName("parameters")]
            public IDictionary<string, object> Parameters { get; set; }
        }

        /// <summary>
        /// Shared reply shape of the execute and status calls. Results and Progress stay as
        /// JsonObject because their contents depend on the command, and Id is the execution id
        /// later sent to the status endpoint.
        /// </summary>
        public class CommandResponseJsonMapper
        {
            [System.Text.Json.Serialization.JsonPropertyName("name")]
            public string Name { get; set; }

            [System.Text.Json.Serialization.JsonPropertyName("state")]
            public string State { get; set; }

            [System.Text.Json.Serialization.JsonPropertyName("id")]
            public string Id { get; set; }

            [System.Text.Json.Serialization.JsonPropertyName("results")]
            public System.Text.Json.Nodes.JsonObject Results { get; set; }

            [System.Text.Json.Serialization.JsonPropertyName("progress")]
            public System.Text.Json.Nodes.JsonObject Progress { get; set; }
        }

        public class CommandStatusRequestJsonMapper
        {
            [System.Text.Json.Serialization.JsonPropertyName("id")]
            public string Id { get; set; }
        }

        /// <summary>
        /// Result of GetCameraOptionsAsync; the space values stay 0 when the camera omits them or
        /// sends unreadable values.
        /// </summary>
        public class ImmutableCameraOptions : IImmutableCameraOptions
        {
            public long TotalSpace { get; set; }

            public long RemainingSpace { get; set; }

            public IEnumerable<PhotoStitching> PhotoStitchingSupport { get; set; }

            public PhotoStitching CurrentPhotoStitching { get; set; }
        }

        /// <summary>
        /// Base of the status results built by GetCommandStatusAsync; each subclass fixes State so
        /// callers can branch on it or on the concrete type.
        /// </summary>
        public abstract class BaseCommandStatus : ICommandStatus
        {
            public string CommandName { get; set; }

            public abstract CommandState State { get; }
        }

        public class InProgressCommandStatus : BaseCommandStatus, IInProgessCommandStatus
        {
            /// <summary>
            /// Completion reported by the camera; it is 0 when the progress object has no readable
            /// completion value.
            /// </summary>
            public double Progress { get; set; }

            public override CommandState State => CommandState.InProgress;
        }

        public class DoneCommandStatus : BaseCommandStatus
        {
            public override CommandState State => CommandState.Done;
        }

        /// <summary>
        /// Returned only for camera.takePicture when results.fileUrl parses as an absolute URI.
        /// </summary>
        public class PhotoResultCommandStatus : DoneCommandStatus, IPhotoResultCommandStatus
        {
            public override CommandState State => CommandState.Done;

            public Uri FileUri { get; set; }
        }

        /// <summary>
        /// Error body read from failed responses by ReadError. Either level may be absent, so
        /// callers read it with null-conditional access.
        /// </summary>
        public class ApiErrorJsonMapper
        {
            [System.Text.Json.Serialization.JsonPropertyName("state")]
            public string State { get; set; }

            [System.Text.Json.Serialization.JsonPropertyName("error")]
            public ErrorJsonMapper Error { get; set; }
        }

        public class ErrorJsonMapper
        {
            [System.Text.Json.Serialization.JsonPropertyName("code")]
            public string Code { get; set; }

            [System.Text.Json.Serialization.JsonPropertyName("message")]
            public string Message { get; set; }
        }

        #endregion

        /// <summary>
        /// Refit generates the implementation. The routes are relative and resolve against the base
        /// address of the HttpClient the factory returns.
        /// </summary>
        public interface IOSCRestApiService
        {
            [Get("/osc/info")]
            Task<CameraInfoJsonMapper> GetCameraInfoAsync();

            [Post("/osc/state")]
            Task<CameraStateApiResponseJsonMapper> GetCameraStateAsync();

            [Post("/osc/commands/execute")]
            Task<CommandResponseJsonMapper> ExecuteCommandAsync([Body] CommandRequestJsonMapper command);

            [Post("/osc/commands/status")]
            Task<CommandResponseJsonMapper> GetCommandStatusAsync([Body] CommandStatusRequestJsonMapper commandStatus);
        }

        /// <summary>
        /// Invoked once per request through GetService, so each call uses whatever client the
        /// factory returns at that moment.
        /// </summary>
        private readonly Func<HttpClient> _httpClientFactory;

        public OSCRestApiController(Func<HttpClient> httpClientFactory)
        {
            httpClientFactory.AssertNotNull(nameof(httpClientFactory));

            _httpClientFactory = httpClientFactory;
        }

        public async Task<ICameraInfo> GetCameraInfoAsync()
        {
            try
            {
                return await GetService().GetCameraInfoAsync();
            }
            catch (Exception e)
            {
                throw Intercept(e);
            }
        }

        /// <summary>
        /// Storage is queried first, and a failure there fails the whole call through Intercept.
        /// The stitching query that follows is optional.
        /// </summary>
        public async Task<IImmutableCameraOptions> GetCameraOptionsAsync()
        {
            try
            {
                // getting storage information
                var resultResponse = await GetService().ExecuteCommandAsync(new CommandRequestJsonMapper
                {
                    Name = "camera.getOptions",
                    Parameters = new Dictionary<string, object>
                    {
                        {
                            "optionNames", new List<string>
                            {
                                "totalSpace",
                                "remainingSpace"
                            }
                        }
                    }
                });

                // Defaults kept when the stitching query fails or omits fields: only None is
                // supported and the current mode is Unknown, so discovery offers no
                // equirectangular endpoint.
                var cameraOptions = new ImmutableCameraOptions
                {
                    PhotoStitchingSupport = new[] { PhotoStitching.None }, CurrentPhotoStitching = PhotoStitching.Unknown
                };
                var options = resultResponse.Results["options"] as System.Text.Json.Nodes.JsonObject;
                // Values go through TryGetValue, so a number sent as a JSON string such as "1024"
                // still reads as 1024. A missing or unreadable value leaves the property at 0.
                if (options.TryGetPropertyValue("totalSpace", out var totalSpace) &&
                    totalSpace.TryGetValue(out long totalSpaceValue))
                {
                    cameraOptions.TotalSpace = totalSpaceValue;
                }

                if (options.TryGetPropertyValue("remainingSpace", out var remainingSpace) &&
                    remainingSpace.TryGetValue(out long remainingSpaceValue))
                {
                    cameraOptions.RemainingSpace = remainingSpaceValue;
                }

                try
                {
                    // getting configured photo stitching options (might not be supported on all cameras)
                    resultResponse = await GetService().ExecuteCommandAsync(new CommandRequestJsonMapper
                    {
                        Name = "camera.getOptions",
                        Parameters = new Dictionary<string, object>
                        {
                            {
                                "optionNames", new List<string>
                                {
                                    "photoStitching",
                                    "photoStitchingSupport"
                                }
                            }
                        }
                    });
                    var resultResponseJsonObject = resultResponse.Results["options"] as System.Text.Json.Nodes.JsonObject;
                    if (resultResponseJsonObject.TryGetPropertyValue("photoStitchingSupport", out var photoStitchingSupports) &&
                        photoStitchingSupports is System.Text.Json.Nodes.JsonArray photoStitchingSupportsArray)
                    {
                        // Each entry maps through ConvertPhotoStitchingString, so
                        // ["none","ondevice"] becomes None and OnDevice, and any other text
                        // becomes Unknown.
                        cameraOptions.PhotoStitchingSupport = photoStitchingSupportsArray.Select(n => ConvertPhotoStitchingString(n.GetValue<string>())).ToArray();
                    }

                    if (resultResponseJsonObject.TryGetPropertyValue("photoStitching", out var photoStitching))
                    {
                        cameraOptions.CurrentPhotoStitching = ConvertPhotoStitchingString(photoStitching.GetValue<string>());
                    }
                }
                catch
                {
                    // we ignore is, as this manytimes is not supported and will thrown an exception
                }

                return cameraOptions;
            }
            catch (Exception e)
            {
                throw Intercept(e);
            }
        }

        public async Task<ICameraState> GetCameraStateAsync()
        {
            try
            {
                // State is an untyped dictionary, and its values are read through ToString so that
                // number and string forms are parsed the same way.
                var apiCameraState = (await GetService().GetCameraStateAsync())?.State;

                var cameraState = new CameraStateJsonMapper();
                // Parsed with the invariant culture, so a reply like 0.67 reads as 0.67 whatever
                // the local culture. An unparsable or missing level leaves 0.
                if (apiCameraState.TryGetValue("batteryLevel", out var batteryLevel) &&
                    double.TryParse(batteryLevel.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var batteryLevelValue))
                {
                    cameraState.BatteryLevel = batteryLevelValue;
                }

                // Only an absolute URI is kept; a relative or missing value leaves StorageUri
                // null.
                if (apiCameraState.TryGetValue("storageUri", out var storageUri) &&
                    System.Uri.TryCreate(storageUri.ToString(), UriKind.Absolute, out var storageUriValue))
                {
                    cameraState.StorageUri = storageUriValue;
                }

                // Keys with a leading underscore, such as _vendorField, are copied unchanged as
                // vendor-specific values; keys without it are left out.
                cameraState.VendorSpecifics = apiCameraState.Where(kvp => kvp.Key.StartsWith("_")).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

                return cameraState;
            }
            catch (Exception e)
            {
                throw Intercept(e);
            }
        }

        public async Task<ICommandStatus> GetCommandStatusAsync(string executionId)
        {
            try
            {
                var commandStatusRequest = new CommandStatusRequestJsonMapper
                {
                    Id = executionId
                };
                var apiResult = await GetService().GetCommandStatusAsync(commandStatusRequest);

                // Any state other than inProgress or done, for example error, maps to Error and
                // reaches the exception below.
                var state = ConvertCommandStateString(apiResult.State);

                if (state == CommandState.InProgress)
                {
                    var completedValue = 0d;
                    // Read with TryGetValue, so 0.5 or "0.5" both yield 0.5. A failed read resets
                    // completedValue to default, which is 0.
                    if (apiResult.Progress.TryGetPropertyValue("completion", out var completion))
                    {
                        completion.TryGetValue(out completedValue);
                    }

                    return new InProgressCommandStatus
                    {
                        CommandName = apiResult.Name, Progress = completedValue
                    };
                }
                else if (state == CommandState.Done)
                {
                    // Only picture results become a file URI. Other finished commands, or a
                    // fileUrl that is not absolute, produce a plain DoneCommandStatus.
                    if (apiResult.Name == "camera.takePicture" &&
                        System.Uri.TryCreate(apiResult.Results["fileUrl"].GetValue<string>(), UriKind.Absolute, out var fileUri))
                    {
                        return new PhotoResultCommandStatus
                        {
                            CommandName = apiResult.Name, FileUri = fileUri
                        };
                    }

                    return new DoneCommandStatus
                    {
                        CommandName = apiResult.Name
                    };
                }

                // Thrown inside the try, so it passes through Intercept, which returns it
                // unchanged because it is not an ApiException.
                throw new Exception("Command failed to execute");
            }
            catch (Exception e)
            {
                throw Intercept(e);
            }
        }

        public async Task SetCameraOptionsAsync(ICameraOptions cameraOptions)
        {
            try
            {
                // captureMode is present in every request this method sends. The photoStitching
                // and hdr keys are added only when the stitching mode is not None.
                var optionsData = new Dictionary<string, string>
                {
                    {
                        "captureMode", ConvertCaptureModegToString(cameraOptions.CaptureMode)
                    }
                };

                if (cameraOptions.PhotoStitching != PhotoStitching.None)
                {
                    optionsData.Add("photoStitching", ConvertPhotoStitchingToString(cameraOptions.PhotoStitching));
                    optionsData.Add("hdr", "hdr");
                }

                await GetService().ExecuteCommandAsync(new CommandRequestJsonMapper
                {
                    Name = "camera.setOptions",
                    Parameters = new Dictionary<string, object>
                    {
                        {
                            "options", optionsData
                        }
                    }
                });
            }
            catch (Exception e)
            {
                throw Intercept(e);
            }
        }

        public async Task<string> TakePictureAsync()
        {
            try
            {
                // No parameters are sent. The reply's Id identifies the running capture for
                // GetCommandStatusAsync.
                var commandResponse = await GetService().ExecuteCommandAsync(new CommandRequestJsonMapper
                {
                    Name = "camera.takePicture"
                });

                return commandResponse.Id;
            }
            catch (Exception e)
            {
                throw Intercept(e);
            }
        }

        /// <summary>
        /// Builds a new Refit client on each call from the factory's current HttpClient, so no
        /// service instance is kept between requests.
        /// </summary>
        private IOSCRestApiService GetService()
        {
            return RestService.For<IOSCRestApiService>(_httpClientFactory());
        }

        /// <summary>
        /// Maps Refit failures by status code. A status of 500 or above, such as 503, becomes
        /// OSCServerSideException, and 400 to 499, such as 404, becomes OSCClientSideException.
        /// Anything else, including exceptions that are not ApiException, is returned as given. The
        /// message and code come from the response body when it parses.
        /// </summary>
        private Exception Intercept(Exception e)
        {
            if (e is ApiException apiException)
            {
                if (apiException.StatusCode >= System.Net.HttpStatusCode.InternalServerError)
                {
                    var errorMapper = ReadError(apiException.Content);
                    return new OSCServerSideException(errorMapper?.Error?.Message, e, errorMapper?.Error?.Code);
                }
                else if (apiException.StatusCode >= System.Net.HttpStatusCode.BadRequest)
                {
                    var errorMapper = ReadError(apiException.Content);
                    return new OSCClientSideException(errorMapper?.Error?.Message, e, errorMapper?.Error?.Code);
                }
            }

            return e;
        }

        /// <summary>
        /// Returns null instead of throwing when the body is null or not valid JSON, so Intercept
        /// can still build an exception with a null message and code.
        /// </summary>
        internal static ApiErrorJsonMapper ReadError(string content)
        {
            try
            {
                return JsonSerializer.Deserialize<ApiErrorJsonMapper>(content);
            }
            catch (Exception ex) when (ex is JsonException || ex is ArgumentNullException)
            {
                return null;
            }
        }

        /// <summary>
        /// Unrecognized camera strings become Unknown rather than failing.
        /// </summary>
        private PhotoStitching ConvertPhotoStitchingString(string s)
        {
            return s switch
            {
                "ondevice" => PhotoStitching.OnDevice,
                "none" => PhotoStitching.None,
                _ => PhotoStitching.Unknown
            };
        }

        /// <summary>
        /// Anything other than inProgress or done counts as Error.
        /// </summary>
        private CommandState ConvertCommandStateString(string s)
        {
            return s switch
            {
                "inProgress" => CommandState.InProgress,
                "done" => CommandState.Done,
                _ => CommandState.Error
            };
        }

        private string ConvertPhotoStitchingToString(PhotoStitching s)
        {
            return s switch
            {
                PhotoStitching.None => "node",
                PhotoStitching.OnDevice => "ondevice",
                _ => ""
            };
        }

        /// <summary>
        /// Capture modes other than Image and Video are sent as an empty string.
        /// </summary>
        private string ConvertCaptureModegToString(CaptureMode s)
        {
            return s switch
            {
                CaptureMode.Image => "image",
                CaptureMode.Video => "video",
                _ => ""
            };
        }
    }
}
