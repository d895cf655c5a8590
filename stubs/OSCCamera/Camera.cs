// Stands in for a 360 camera of the Open Spherical Camera API, as the program reads it (010's OSCRestApiController):
// /osc/info, /osc/state, /osc/commands/execute (camera.getOptions, camera.setOptions, camera.takePicture) and
// /osc/commands/status, on a loopback address. It stitches on the device; a picture taken is the one the
// PROGRAM_CAMERA_IMAGE setting (environment, read as the picture is taken) names, served from /files/.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace OSCCamera
{
    public sealed class Camera : IDisposable
    {
        public const string ImageVariable = "PROGRAM_CAMERA_IMAGE";

        private readonly HttpListener _listener = new HttpListener();
        private readonly ConcurrentDictionary<string, byte[]> _files = new ConcurrentDictionary<string, byte[]>();
        private int _pictures;

        /// <summary>Listens at the address given (http://127.0.0.1:PORT/).</summary>
        public Camera(Uri address)
        {
            Address = address;
            _listener.Prefixes.Add(address.ToString());
            _listener.Start();
            Task.Run(ServeAsync);
        }

        public Uri Address { get; }

        private async Task ServeAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception e) when (e is HttpListenerException or ObjectDisposedException)
                {
                    return;
                }

                using var response = context.Response;
                var body = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
                var path = context.Request.Url.AbsolutePath;
                byte[] answer;
                if (path.StartsWith("/files/") && _files.TryGetValue(path.Substring("/files/".Length), out var file))
                {
                    answer = file;
                }
                else if (Answer(path, body) is { } json)
                {
                    response.ContentType = "application/json";
                    answer = Encoding.UTF8.GetBytes(json.ToJsonString());
                }
                else
                {
                    response.StatusCode = 404;
                    response.ContentType = "application/json";
                    answer = Encoding.UTF8.GetBytes("{\"state\":\"error\",\"error\":{\"code\":\"unknownCommand\",\"message\":\"" + path + "\"}}");
                }

                await response.OutputStream.WriteAsync(answer);
            }
        }

        private JsonNode Answer(string path, string body)
        {
            switch (path)
            {
                case "/osc/info":
                    return new JsonObject { ["manufacturer"] = "Program", ["model"] = "Site 360", ["serialNumber"] = "00000001", ["gps"] = false, ["gyro"] = true, ["api"] = new JsonArray("/osc/info", "/osc/state", "/osc/commands/execute", "/osc/commands/status"), ["apiLevel"] = new JsonArray(2) };
                case "/osc/state":
                    return new JsonObject { ["fingerprint"] = "FIG_" + _pictures, ["state"] = new JsonObject { ["batteryLevel"] = 1.0, ["storageUri"] = new Uri(Address, "files/").ToString() } };
                case "/osc/commands/execute":
                    var command = JsonNode.Parse(body);
                    var name = (string)command["name"];
                    // setOptions keeps nothing, so getOptions always answers from the fixed table
                    // in Option, whatever was set; an OSC camera applies the options set and
                    // reports them back.
                    return name switch
                    {
                        "camera.getOptions" => new JsonObject
                        {
                            ["name"] = name,
                            ["state"] = "done",
                            ["results"] = new JsonObject
                            {
                                ["options"] = new JsonObject(command["parameters"]["optionNames"].AsArray().Select(o => (string)o).Select(o => KeyValuePair(o, Option(o))).Where(o => o.Value != null))
                            }
                        },
                        "camera.setOptions" => new JsonObject { ["name"] = name, ["state"] = "done" },
                        "camera.takePicture" => TakePicture(),
                        _ => null
                    };
                case "/osc/commands/status":
                    var id = (string)JsonNode.Parse(body)["id"];
                    return _files.Keys.FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == id) is { } picture
                        ? new JsonObject { ["name"] = "camera.takePicture", ["state"] = "done", ["id"] = id, ["results"] = new JsonObject { ["fileUrl"] = new Uri(Address, "files/" + picture).ToString() } }
                        : null;
                default:
                    return null;
            }
        }

        private static System.Collections.Generic.KeyValuePair<string, JsonNode> KeyValuePair(string key, JsonNode value) => new(key, value);

        /// <summary>
        /// Storage figures and stitching mode are constants here, where a camera reports its real
        /// free space.
        /// </summary>
        private static JsonNode Option(string name) => name switch
        {
            "totalSpace" => 32L * 1024 * 1024 * 1024,
            "remainingSpace" => 16L * 1024 * 1024 * 1024,
            "photoStitching" => "ondevice",
            "photoStitchingSupport" => new JsonArray("none", "ondevice"),
            _ => null
        };

        /// <summary>
        /// Takes the picture the setting names (kept as this camera's file): the command is in progress until its
        /// status is asked.
        /// </summary>
        private JsonNode TakePicture()
        {
            var image = Environment.GetEnvironmentVariable(ImageVariable);
            // When the setting is unset or names no file, takePicture ends as a 404
            // unknownCommand, which the OSC API keeps for commands a camera lacks.
            if (image == null || !File.Exists(image))
            {
                return null;
            }

            var id = System.Threading.Interlocked.Increment(ref _pictures).ToString();
            _files[id + Path.GetExtension(image).ToLowerInvariant()] = File.ReadAllBytes(image);
            return new JsonObject { ["name"] = "camera.takePicture", ["state"] = "inProgress", ["id"] = id, ["progress"] = new JsonObject { ["completion"] = 0 } };
        }

        public void Dispose() => _listener.Close();
    }
}
