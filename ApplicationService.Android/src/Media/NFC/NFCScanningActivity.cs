/*
 * Shows a dialog-styled activity that runs one NFC scan session. OnCreate looks up the session
 * named in the launching intent, and OnResume routes tag intents back to this activity through
 * foreground dispatch. OnNewIntent turns each discovered tag into a Tag with a type, an ID and,
 * for NDEF or ISO15693 tags, a payload, then pushes it to the session's TagObserver. A failure
 * while reading a tag is kept and finishes the activity, and OnDestroy then ends the observer with
 * that error or with completion. A Skottie animation is drawn in a loop driven by a one-shot timer
 * that the paint handler restarts after each frame.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Disposables;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Nfc;
using Android.Nfc.Tech;
using Android.OS;
using Android.Views;
using Android.Widget;
using ApplicationService.Android.Extension;
using ApplicationService.Android.Helper;
using ApplicationService.Media.NFC;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using Common.Extension;
using SkiaSharp;
using SkiaSharp.Skottie;
using SkiaSharp.Views.Android;
using Timer = System.Timers.Timer;

namespace ApplicationService.Android.Media.NFC
{
    /// <summary>
    /// Handling orientation and screen size changes in place keeps rotation from destroying the
    /// activity, which would end the session's observer in OnDestroy.
    /// </summary>
    [Activity(
        Exported = false,
        Theme = "@style/Theme.AppCompat.Dialog.Alert", ConfigurationChanges =
        ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class NFCScanningActivity : FragmentActivity
    {
        /// <summary>
        /// Name of the intent string extra that carries the key of the session to look up in
        /// AndroidNFCScanningService.
        /// </summary>
        internal const string ScanningSessionIdIntentExtraStringKey =
            "ScanningSessionIdIntentExtraStringKey";

        /// <summary>
        /// Set in OnCreate so other code can reach the running scan dialog through Instance, for
        /// example to call InvalidateSession.
        /// </summary>
        private static NFCScanningActivity? _instance;
        private AndroidNFCScanningService.NFCScanningSessionWrapper? _scanningSession;
        /// <summary>
        /// Holds the failure caught in OnNewIntent; OnDestroy reports it through OnError instead of
        /// OnCompleted.
        /// </summary>
        private System.Exception? _scanningException;

        private SKCanvasView? _skiaView;
        private TextView? _messageTextView;
        private Animation? _animation;
        private Timer? _renderingTimer;
        private CompositeDisposable? _disposables;

        internal static NFCScanningActivity? Instance => _instance;

        /// <summary>
        /// Optionally shows a last message, then finishes the activity; the session's observer is
        /// ended later in OnDestroy.
        /// </summary>
        public void InvalidateSession(string? message = null)
        {
            if (message != null)
            {
                _messageTextView!.Text = message;
            }
            Finish();
        }

        protected override void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState!);

            SetContentView(Resource.Layout.nfc_scanning_dialog_layout);
            _messageTextView = FindViewById<TextView>(Resource.Id.textView);
            _skiaView = FindViewById<SKCanvasView>(Resource.Id.sKCanvasView);

            // Without a readable animation asset no timer is created and the paint handler draws
            // nothing.
            if (Animation.TryCreate(Assets.Open("nfc_scanning.json"), out _animation))
            {
                _animation!.Seek(0);
                // The interval is one animation frame but no shorter than 1/60 s: at 30 fps it is
                // 33.3 ms, and at 120 fps it stays 16.7 ms. AutoReset is off, so each tick fires
                // once and the paint handler starts the timer again after drawing.
                _renderingTimer = new Timer
                {
                    Interval =
                        TimeSpan.FromSeconds(
                                Math.Max(1.0 / 60, 1.0 / _animation.Fps))
                            .TotalMilliseconds,
                    AutoReset = false,
                };
                _renderingTimer.Elapsed += AnnimationTimerEllapsed;
                _renderingTimer!.Start();
            }

            // The session is looked up before _instance is published and before the message
            // subscription below reads its configuration.
            string? wrapperKey = Intent!.GetStringExtra(ScanningSessionIdIntentExtraStringKey);
            _scanningSession =
                AndroidNFCScanningService.Instance!.GetSessionWrapperForScanningSession(wrapperKey);
            _instance = this;

            _disposables = new CompositeDisposable();

            // Message updates may come from any thread, so the text is set through RunOnUiThread.
            // The subscription is disposed in OnDestroy, and none is made when Message is null.
            _scanningSession.Configuration.Message?
                .Subscribe(m =>
                {
                    _messageTextView!.Context!.RunOnUiThread(() => { _messageTextView.Text = m; });
                }).DisposeWith(_disposables);

            // Registered with this activity as lifecycle owner; a back press finishes the
            // activity, which leads OnDestroy to end the observer.
            OnBackPressedDispatcher.AddCallback(this, new LambdaOnBackPressedCallback(true, (() =>
            {
                Finish();                
            })));

        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            Finish();
        }

        protected override void OnResume()
        {
            base.OnResume();

            // SingleTop makes tag intents reach this running instance through OnNewIntent instead
            // of starting a new one.
            Intent intent = new Intent(this, GetType())
                .AddFlags(ActivityFlags.SingleTop);

            // The paint handler is attached only between OnResume and OnPause, so frames are drawn
            // and the timer re-armed only while the activity is in the foreground.
            _skiaView!.PaintSurface += OnSkiaViewPaintSurface;

            // From API 31 a PendingIntent must state its mutability; Mutable lets the system add
            // the tag extras to the intent it delivers.
            PendingIntentFlags flags = (PendingIntentFlags)0;
            if ((int)Build.VERSION.SdkInt >= 31)
            {
                flags = PendingIntentFlags.Mutable;
            }

            PendingIntent pendingIntent =
                PendingIntent.GetActivity(this, 0, intent, flags)!;
            // The NDEF filter accepts any MIME type and the tag filter uses the default category;
            // together they bring discovered tags to this activity while it is in the foreground,
            // and the tech list argument is null.
            IntentFilter ndefIntentFilter =
                new IntentFilter(NfcAdapter.ActionNdefDiscovered);
            ndefIntentFilter.AddDataType("*/*");
            IntentFilter tagIntentFilter =
                new IntentFilter(NfcAdapter.ActionTagDiscovered);
            tagIntentFilter.AddCategory(Intent.CategoryDefault);
            IntentFilter[]? techList = new[] { ndefIntentFilter, tagIntentFilter };

            _scanningSession!.NfcAdapter.EnableForegroundDispatch(this, pendingIntent, techList,
                null);
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Foreground dispatch is turned off as the activity leaves the foreground, matching
            // the enable in OnResume.
            AndroidNFCScanningService.Instance!.NfcAdapter!.DisableForegroundDispatch(this);

            _skiaView!.PaintSurface -= OnSkiaViewPaintSurface;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Ends the session's observer when the activity goes away: with the stored exception
            // if reading a tag failed, otherwise with completion.
            var observer = _scanningSession!.TagObserver;
            if (_scanningException == null)
            {
                observer.OnCompleted();
            }
            else
            {
                observer.OnError(_scanningException);
            }
            // Stops the message subscription, the animation clock and the frame timer.
            _disposables!.Dispose();
            _watch?.Stop();
            _renderingTimer?.Stop();            
        }

        protected override void OnNewIntent(Intent? intent)
        {
            base.OnNewIntent(intent);
            if (intent == null)
            {
                return;
            }

            // Other intents delivered here, and tag intents without a Tag extra, are ignored.
            if (intent.Action is NfcAdapter.ActionTagDiscovered
                or NfcAdapter.ActionNdefDiscovered)
            {
                if (intent.GetParcelableExtra(NfcAdapter.ExtraTag) is global::Android.Nfc.Tag nfcTag)
                {
                    // Any failure while reading the tag ends the whole session: it is kept for
                    // OnDestroy and the activity finishes.
                    try
                    {
                        HandleTag(nfcTag, _scanningSession!.TagObserver);
                    }
                    catch (System.Exception ex)
                    {
                        _scanningException = ex;
                        InvalidateSession();
                    }
                }
            }
        }

        /// <summary>
        /// Works out the tag type, the payload reader and the byte order of the ID from the tech
        /// names the tag reports, then lets the chosen reader push the tag to the observer.
        /// </summary>
        private static void HandleTag(global::Android.Nfc.Tag nfcTag,
            IObserver<Contract.Media.NFC.INFCTag> tagObserver)
        {
            var techList = nfcTag.GetTechList()!.ToHashSet();

            // These are the Java class names of the tech classes, which are the strings
            // GetTechList returns.
            string nfcV = Java.Lang.Class.FromType(typeof(NfcV))!.Name!;
            string mifareClassic = Java.Lang.Class.FromType(typeof(MifareClassic))!.Name!;
            string mifareUltralight = Java.Lang.Class.FromType(typeof(MifareUltralight))!.Name!;
            string nfcA = Java.Lang.Class.FromType(typeof(NfcA))!.Name!;
            string nfcB = Java.Lang.Class.FromType(typeof(NfcB))!.Name!;
            string nfcF = Java.Lang.Class.FromType(typeof(NfcF))!.Name!;
            string isoDep = Java.Lang.Class.FromType(typeof(IsoDep))!.Name!;
            string ndef = Java.Lang.Class.FromType(typeof(global::Android.Nfc.Tech.Ndef))!.Name!;

            // The checks run in this order and the first match wins. A tag listing both
            // MifareClassic and NfcA is Mifare, and any tag listing NfcV is ISO15693 whatever else
            // it lists.
            var tagType = techList.Contains(nfcV)
                ? Contract.Media.NFC.TagType.ISO15693
                : techList.Contains(mifareClassic)
                  || techList.Contains(mifareUltralight)
                    ? Contract.Media.NFC.TagType.Mifare
                    : techList.Contains(nfcA)
                      || techList.Contains(nfcB)
                      || techList.Contains(isoDep)
                        ? Contract.Media.NFC.TagType.ISO7816
                        : techList.Contains(nfcF)
                            ? Contract.Media.NFC.TagType.FeliCa
                            : Contract.Media.NFC.TagType.Unknown;

            // NDEF content takes precedence over ISO15693 block reading; a tag with neither is
            // reported without a payload.
            Action<global::Android.Nfc.Tag, ApplicationService.Media.NFC.Tag, IObserver<Contract.Media.NFC.INFCTag>> onDiscoveredMethod = techList.Contains(ndef)
                ? HandleNdefTag
                : techList.Contains(nfcV)
                    ? HandleIso15693Tag
                    : HandleUnknwonTagType;

            var tagId = nfcTag.GetId() ?? Array.Empty<byte>();
            // The ID is reversed for tags listing NfcA or NfcB and kept as is otherwise. For
            // example, an NfcA ID 04 A1 B2 becomes B2 A1 04, while an NfcV ID keeps its order. A
            // tag without an ID gets an empty array.
            var tagIdLittleEndian = (techList.Contains(nfcA) || techList.Contains(nfcB)
                ? Java.Nio.ByteOrder.BigEndian
                : Java.Nio.ByteOrder.LittleEndian) == (Java.Nio.ByteOrder.LittleEndian)
                ? tagId
                : tagId.Reverse()
                    .ToArray();

            var tag = new ApplicationService.Media.NFC.Tag(tagType, tagIdLittleEndian);
            onDiscoveredMethod(nfcTag, tag, tagObserver);
        }

        /// <summary>
        /// Reports the tag with an NDEF payload holding the tag's maximum size and the records of
        /// its cached message.
        /// </summary>
        private static void HandleNdefTag(global::Android.Nfc.Tag nfcTag, ApplicationService.Media.NFC.Tag tag,
            IObserver<Contract.Media.NFC.INFCTag> tagObserver)
        {
            // If the Ndef tech cannot be got, the tag is still reported, without a payload.
            if (global::Android.Nfc.Tech.Ndef.Get(nfcTag) is not { } ndef)
            {
                HandleUnknwonTagType(nfcTag, tag, tagObserver);
                return;
            }
            // Uses the NDEF message cached at discovery, so nothing is read from the tag here;
            // without a cached message the payload has no records.
            tag.Payload =
                new NFCNdefTagPayload(ndef.MaxSize,
                    ndef.CachedNdefMessage?.GetRecords().ToAbstraction() ??
                    Enumerable.Empty<Contract.Media.NFC.INdefRecord>());

            tagObserver.OnNext(tag);
        }

        /// <summary>
        /// Reads the whole memory of an ISO15693 tag with raw requests and reports it as a block
        /// payload. Any response that fails the flag check throws, which ends the session in
        /// OnNewIntent.
        /// </summary>
        private static void HandleIso15693Tag(global::Android.Nfc.Tag nfcTag, ApplicationService.Media.NFC.Tag tag,
            IObserver<Contract.Media.NFC.INFCTag> tagObserver)
        {
            // If the NfcV tech cannot be got, the tag is still reported without a payload.
            if (NfcV.Get(nfcTag) is not { } nfcV)
            {
                HandleUnknwonTagType(nfcTag, tag, tagObserver);
                return;
            }

            nfcV.Connect();

            var systemInfoRequest = new byte[]{
                0x02,
                0x2B
            };
            var systemInfoResponse = nfcV.Transceive(systemInfoRequest);
            HandleIso15693ResponseFlag(systemInfoResponse);
            // Memory size, counted in blocks by the loop below, taken by ExtractInt from two bytes
            // at offset 11 of the first response.
            var iso15693TagSize =
                new ReadOnlySpan<byte>(systemInfoResponse).ExtractInt(11, 2, true);

            const int blockSize = 20;

            var readSingleBlockRequest = new byte[]{
                0x02,
                0x20,
                0x00
            };
            var readSingleBlockResponse = nfcV.Transceive(readSingleBlockRequest);
            HandleIso15693ResponseFlag(readSingleBlockResponse);
            // Response length minus the leading flags byte, which is the byte count of one block;
            // a 5-byte response gives 4.
            var firstReadBlockNumber = readSingleBlockResponse.Length - 1;

            var bytes = new List<byte>();
            var readSizeSoFar = 0;
            // Reads at most 20 blocks per request, with the count minus one as the last request
            // byte. For a size of 45, the requests start at blocks 0, 20 and 40 and ask for 20, 20
            // and 5 blocks.
            while (readSizeSoFar < iso15693TagSize)
            {
                var blocksToRead = Math.Min(blockSize, iso15693TagSize - readSizeSoFar);

                var readMultipleBlocksRequest = new byte[]{
                    0x02,
                    0x23,
                    (byte)readSizeSoFar,
                    (byte)(blocksToRead - 1)
                };
                var readMultipleBlocksResponse = nfcV.Transceive(readMultipleBlocksRequest);
                HandleIso15693ResponseFlag(readMultipleBlocksResponse);
                // Drops the flags byte so only block data is collected.
                var inventoryBlocks = readMultipleBlocksResponse.Skip(1);
                bytes.AddRange(inventoryBlocks);

                readSizeSoFar += blocksToRead;
            }

            // Split cuts the collected bytes into chunks of firstReadBlockNumber bytes.
            tag.Payload = new NFCBlockRawTagPayload(firstReadBlockNumber, iso15693TagSize,
                bytes.Split(firstReadBlockNumber));
            tagObserver.OnNext(tag);
        }

        /// <summary>
        /// Throws for a null or empty response, or when the first byte, the response flags, is not
        /// zero.
        /// </summary>
        private static void HandleIso15693ResponseFlag(byte[]? response)
        {
            if (response is not { Length: > 0 })
            {
                throw new Iso15693Exception("Invalid response");
            }

            var flags = response.First();
            var iso15693Error = flags != 0x00;
            if (iso15693Error)
            {
                throw new Iso15693Exception($"Response flags indicate an error");
            }
        }

        private static void HandleUnknwonTagType(global::Android.Nfc.Tag nfcTag, ApplicationService.Media.NFC.Tag tag,
            IObserver<Contract.Media.NFC.INFCTag> tagObserver)
        {
            // Reports the tag with the ID and type worked out by the caller, without a payload.
            tagObserver.OnNext(tag);
        }

        /// <summary>
        /// Fires on a thread-pool thread; PostInvalidate schedules the redraw on the UI thread.
        /// </summary>
        void AnnimationTimerEllapsed(object? sender, System.Timers.ElapsedEventArgs e)
        {
            _skiaView!.PostInvalidate();
        }

        /// <summary>
        /// This is the animation clock: it starts on the first draw and restarts once elapsed time
        /// passes the animation's duration, so the animation loops.
        /// </summary>
        readonly Stopwatch _watch = new Stopwatch();
        void OnSkiaViewPaintSurface(object? sender, SKPaintSurfaceEventArgs e)
        {
            if (_animation != null)
            {
                if (!_watch.IsRunning)
                {
                    _watch.Start();
                }

                var ts = _watch.Elapsed;

                if (ts > _animation.Duration)
                {
                    _watch.Restart();
                }

                _animation.SeekFrameTime((float)ts.TotalSeconds);

                var sizeOfAnimation = _animation.Size;
                var width = e.Info.Size.Width;
                var height = e.Info.Size.Height;

                // Fits the animation inside the canvas, keeping its aspect ratio, and centres it.
                // A 400x300 canvas with a 200x200 animation gives scale 1.5, a 300x300 rectangle,
                // dx 50 and dy 0.
                var scale = (float)Math.Min(width / sizeOfAnimation.Width,
                    height / sizeOfAnimation.Height);

                var scaledWidth = sizeOfAnimation.Width * scale;
                var scaledHeight = sizeOfAnimation.Height * scale;
                var dx = (width - scaledWidth) / 2;
                var dy = (height - scaledHeight) / 2;

                _animation.Render(e.Surface.Canvas,
                    SKRect.Create(dx, dy, scaledWidth, scaledHeight));

                // Re-arms the one-shot timer, so the next frame is scheduled only after this one
                // has been drawn.
                _renderingTimer?.Start();
            }
        }
    }

    /// <summary>
    /// Thrown when an ISO15693 response is empty or flags an error.
    /// </summary>
    internal class Iso15693Exception : System.Exception
    {
        public Iso15693Exception(string message)
            : base(message)
        {
        }
    }
}
