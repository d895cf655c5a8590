/*
 * Runs the Open Spherical Camera client against `LocalHttpServer`, a loopback server whose handler
 * turns each request path and body into a status code and reply. The camera is found through the
 * discovery adapters and `ExternalCameraService`. Its endpoints run the command, status and file
 * requests through `OSCRestApiController`. The tests then check the camera's name, its endpoints,
 * the progress values, the request bodies it sent, how state is read and polled, and how error
 * replies map to exception types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using ApplicationService.Contract.Media;
using ApplicationService.Contract.Media.ExternalCamera.Enpoint;
using ApplicationService.Media.ExternalCamera;
using ApplicationService.Media.ExternalCamera.OSC;
using Common.Contract;
using Presentation.Implementation.Presentation.Manager;
using Xunit;
using static Program.Tests.ApplicationService.LocalHttpServer;

namespace Program.Tests.ApplicationService
{
    /// <summary>
    /// The 360 camera client (Open Spherical Camera API) against a camera stand-in on 127.0.0.1.
    /// </summary>
    public class OSCCameraTests
    {
        /// <summary>
        /// Reply for `/osc/info`. Discovery takes the camera name from `model`, so the tests expect
        /// "Cam 360".
        /// </summary>
        private const string Info = "{'manufacturer':'Maker','model':'Cam 360','serialNumber':'42','gps':true,'gyro':true,'api':['/osc/info'],'apiLevel':[2]}";

        /// <summary>
        /// The factory builds a new HttpClient aimed at the given base address each time the
        /// controller asks for one.
        /// </summary>
        private static IOSCController CreateController(Uri uri) =>
            new OSCRestApiController(() => new HttpClient { BaseAddress = uri });

        /// <summary>
        /// Keeps every reported value in arrival order so the test can check the progress sequence.
        /// </summary>
        private class ProgressRecorder : List<double>, IProgress<double>
        {
            public void Report(double value) => Add(value);
        }

        [Fact]
        public async Task DiscoveredCameraTakesAStitchedPicture()
        {
            // The test expects these bytes back unchanged through the file URL.
            var photo = new byte[] { 0xFF, 0xD8, 1, 2, 3 };
            var statusCalls = 0;
            // `server` is declared first with null so the handler lambda can capture it. The done
            // reply needs `server.BaseUri`, which is known only after construction.
            LocalHttpServer server = null;
            // Switch arms are tried from the top, so the stitching-support query has to come
            // before the general getOptions arm. Any other execute is taken to be takePicture and
            // answers with completion 0. The first status call gives 0.5, and each later one
            // reports done with a file URL on this server.
            server = new LocalHttpServer((path, body) => path switch
            {
                "/osc/info" => (200, Json(Info)),
                "/osc/commands/execute" when body.Contains("photoStitchingSupport") =>
                    (200, Json("{'name':'camera.getOptions','state':'done','results':{'options':{'photoStitching':'none','photoStitchingSupport':['none','ondevice']}}}")),
                "/osc/commands/execute" when body.Contains("camera.getOptions") =>
                    (200, Json("{'name':'camera.getOptions','state':'done','results':{'options':{'totalSpace':1000,'remainingSpace':'400'}}}")),
                "/osc/commands/execute" when body.Contains("camera.setOptions") =>
                    (200, Json("{'name':'camera.setOptions','state':'done'}")),
                "/osc/commands/execute" => (200, Json("{'name':'camera.takePicture','state':'inProgress','id':'7','progress':{'completion':0}}")),
                "/osc/commands/status" when ++statusCalls == 1 =>
                    (200, Json("{'name':'camera.takePicture','state':'inProgress','id':'7','progress':{'completion':0.5}}")),
                "/osc/commands/status" => (200, Json($"{{'name':'camera.takePicture','state':'done','results':{{'fileUrl':'{server.BaseUri}files/R0010001.JPG'}}}}")),
                "/files/R0010001.JPG" => (200, photo),
                _ => (404, Json("{}"))
            });
            using var _ = server;

            // Wired as the application module wires it, with the stand-in's address; a second
            // source whose camera does not answer is skipped.
            var silent = new LocalHttpServer((path, body) => (200, Json("{}")));
            // The silent server is disposed right after its address is read, so nothing answers
            // there. Discovery for that source fails, it is skipped, and `Single` finds only the
            // live camera.
            var silentUri = silent.BaseUri;
            silent.Dispose();
            var service = new ExternalCameraService(new[] { silentUri, server.BaseUri }.Select(uri =>
                new FactoryExternalCameraDiscoveryServiceAdapter(() => new SingleExternalCameraDiscoveryServiceAdapter(
                    new OSCSingleExternalCameraDiscoveryService(uri, CreateController)))).ToList());
            // Waits at most ten seconds for the first camera list to be emitted.
            var camera = (await service.GetExternalCameras().FirstAsync().Timeout(TimeSpan.FromSeconds(10))).Single();

            Assert.Equal("Cam 360", camera.Name);
            Assert.True(camera.IsAvailable);
            // A fish-eye endpoint comes first, and an equirectangular one is offered as well,
            // because the support list includes "ondevice".
            Assert.IsAssignableFrom<IDualFishEyePhotoTakingEndpointService>(camera.CameraEndpointServices.First());
            var endpoint = camera.CameraEndpointServices.OfType<IEquirectangularPhotoTakingEndpointService>().Single();

            var progress = new ProgressRecorder();
            using var result = await endpoint.TakePictureAsync(progress);
            using var content = new MemoryStream();
            await (await result.GetStreamAsync()).CopyToAsync(content);

            // `Distinct` allows a value to be reported more than once. Completion goes 0, then 0.5
            // from the status reply, then 1 when the command is done.
            Assert.Equal(new[] { 0d, 0.5, 1 }, progress.Distinct());
            // The server keeps every request body, so the test can check that exactly one
            // setOptions was sent, asking for on-device stitching in image mode.
            var setOptions = server.Bodies.Single(b => b.Contains("camera.setOptions"));
            Assert.Contains("\"photoStitching\":\"ondevice\"", setOptions);
            Assert.Contains("\"captureMode\":\"image\"", setOptions);
            Assert.Equal(MediaType.Photo, result.MediaType);
            Assert.Equal(FileFormatType.Jpg, result.FileFormatType);
            Assert.Equal(photo, content.ToArray());
        }

        [Fact]
        public async Task CameraWithoutStitchingOffersFishEyeOnlyAndReadsState()
        {
            using var server = new LocalHttpServer((path, body) => path switch
            {
                "/osc/info" => (200, Json(Info)),
                "/osc/commands/execute" when body.Contains("photoStitching") => (400, Json("{'state':'error','error':{'code':'invalidParameterName','message':'no'}}")),
                "/osc/commands/execute" => (200, Json("{'name':'camera.getOptions','state':'done','results':{'options':{'totalSpace':1000,'remainingSpace':'400'}}}")),
                "/osc/state" => (200, Json("{'fingerprint':'f1','state':{'batteryLevel':0.8,'storageUri':'http://cam/storage','_vendorMode':'x'}}")),
                _ => (404, Json("{}"))
            });
            var controller = CreateController(server.BaseUri);

            var options = await controller.GetCameraOptionsAsync();
            var state = await controller.GetCameraStateAsync();
            // `_ => controller` reuses the controller built above instead of making a new one from
            // the URI.
            var camera = await new OSCSingleExternalCameraDiscoveryService(server.BaseUri, _ => controller).DiscoverAsync();

            // `remainingSpace` arrives as the string '400' and is read as the number 400.
            Assert.Equal(400, options.RemainingSpace);
            Assert.Equal(new[] { PhotoStitching.None }, options.PhotoStitchingSupport);
            Assert.Equal(0.8, state.BatteryLevel);
            // Keys that start with an underscore, unknown to the standard state, are collected in
            // `VendorSpecifics`.
            Assert.Equal(new[] { "_vendorMode" }, state.VendorSpecifics.Keys);
            Assert.IsAssignableFrom<IDualFishEyePhotoTakingEndpointService>(camera.CameraEndpointServices.Single());
        }

        /// <summary>
        /// The camera in use (the manager's) asks its state every five seconds, and a camera the
        /// manager lets go (another one picked, or it was lost) asks no more.
        /// </summary>
        [Fact]
        public async Task OnlyTheCameraInUseIsPolled()
        {
            // The handler may run on server threads, so the count is increased with `Interlocked`.
            // Each poll also gets a new fingerprint.
            var polls = 0;
            using var server = new LocalHttpServer((path, body) => path switch
            {
                "/osc/info" => (200, Json(Info)),
                "/osc/state" => (200, Json($"{{'fingerprint':'f{Interlocked.Increment(ref polls)}','state':{{'batteryLevel':0.8}}}}")),
                _ => (200, Json("{'name':'camera.getOptions','state':'done','results':{'options':{'photoStitchingSupport':['none']}}}"))
            });
            var manager = new ExternalCameraManager
            {
                SelectedCamera = await new OSCSingleExternalCameraDiscoveryService(server.BaseUri, CreateController).DiscoverAsync()
            };

            // Checks every 100 ms, for at most ten seconds, until the selected camera has polled
            // at least once.
            await Observable.Interval(TimeSpan.FromMilliseconds(100)).FirstAsync(_ => polls > 0).Timeout(TimeSpan.FromSeconds(10));
            manager.SelectedCamera = null;
            var polled = polls;
            // Six seconds is longer than the five-second poll interval, so a camera still polling
            // would raise the count.
            await Task.Delay(TimeSpan.FromSeconds(6));

            Assert.Equal(polled, polls);
        }

        [Fact]
        public async Task CameraErrorsBecomeClientOrServerSideExceptions()
        {
            // Every route not matched, including status for id "9", answers 503
            // cameraInExclusiveUse.
            using var server = new LocalHttpServer((path, body) => path switch
            {
                "/osc/commands/execute" when body.Contains("camera.setOptions") => (200, Json("{'state':'done'}")),
                "/osc/commands/execute" => (200, Json("{'name':'camera.takePicture','state':'inProgress','id':'9'}")),
                "/osc/commands/status" when body.Contains("unknown") => (400, Json("{'state':'error','error':{'code':'invalidParameterValue','message':'Unknown id'}}")),
                "/osc/commands/status" when body.Contains("failed") => (200, Json("{'name':'camera.takePicture','state':'error'}")),
                _ => (503, Json("{'state':'error','error':{'code':'cameraInExclusiveUse','message':'Busy'}}"))
            });
            var controller = CreateController(server.BaseUri);

            var clientSide = await Assert.ThrowsAsync<OSCClientSideException>(() => controller.GetCommandStatusAsync("unknown"));
            // `Assert.ThrowsAsync<Exception>` requires that exact type. So a 200 reply whose state
            // is "error" gives a plain Exception, not an OSC one.
            var failed = await Assert.ThrowsAsync<Exception>(() => controller.GetCommandStatusAsync("failed"));
            // setOptions succeeds and takePicture starts with id 9. The status request for it then
            // gets the 503 reply, which becomes the server-side exception.
            var serverSide = await Assert.ThrowsAsync<OSCServerSideException>(() => new OSCDualFishEyePictureTakingEndpointService(controller).TakePictureAsync());

            Assert.Equal(("invalidParameterValue", "Unknown id"), (clientSide.Code, clientSide.Message));
            Assert.Equal("Command failed to execute", failed.Message);
            Assert.Equal(("cameraInExclusiveUse", "Busy"), (serverSide.Code, serverSide.Message));
            // The fish-eye endpoint sets options without touching stitching.
            Assert.DoesNotContain("photoStitching", server.Bodies.Single(b => b.Contains("camera.setOptions")));
        }
    }
}
