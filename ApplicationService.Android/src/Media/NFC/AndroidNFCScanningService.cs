/*
 * Reads NFC tags by launching a dedicated scanning activity and routing tags back through an
 * observer stored under a session id. Each ReadNFCTags subscription creates a GUID, stores a
 * wrapper holding the configuration, adapter and observer, and starts NFCScanningActivity with
 * that id; the static Instance and GetSessionWrapperForScanningSession expose the wrapper for
 * lookup. Disposing the subscription invalidates the activity's session, with or without a
 * completion message. IsEnabled follows adapter state broadcasts through a receiver registered per
 * subscription.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;

using ApplicationService.Contract.Media;
using ApplicationService.Contract.Media.NFC;

using Common.Extension;

using Android.Content;
using Android.Nfc;
using Android.Runtime;

namespace ApplicationService.Android.Media.NFC
{
	public class AndroidNFCScanningService : INFCScanningService
	{
		#region Fields

		private readonly Func<Context> _contextProvider;
		/// <summary>
		/// Resolved once on first use; null when the device has no NFC adapter, which IsSupported
		/// checks.
		/// </summary>
		private readonly Lazy<NfcAdapter> _lazyNFCAdapter;

		/// <summary>
		/// An entry stays until RemoveSessionWrapperForScanningSession, which disposal skips after
		/// a successful scan that has a completion message.
		/// </summary>
		private IDictionary<string, NFCScanningSessionWrapper> _scanningSessionWrapperMapping;

		#endregion

		#region Constructors

		public AndroidNFCScanningService(Func<Context> contextProvider)
		{
			contextProvider.AssertNotNull(nameof(contextProvider));

			_contextProvider = contextProvider;

			_lazyNFCAdapter = new Lazy<NfcAdapter>(() => NfcAdapter.GetDefaultAdapter(_contextProvider()));

			// Set on every construction, so the most recently constructed service is the one
			// reachable statically.
			Instance = this;

			_scanningSessionWrapperMapping = new Dictionary<string, NFCScanningSessionWrapper>();
		}

		#endregion
		
		#region INFCScanningService Implementation

		/// <summary>
		/// The permission is checked first, so the lazy adapter is not resolved when NFC permission
		/// is missing.
		/// </summary>
		public bool IsSupported => _contextProvider().CheckCallingOrSelfPermission(global::Android.Manifest.Permission.Nfc) == global::Android.Content.PM.Permission.Granted && NfcAdapter != null;

		/// <summary>
		/// Emits once on subscription, then once per adapter state broadcast, each mapped to the
		/// current supported-and-enabled state; equal consecutive values are not filtered out.
		/// </summary>
		public IObservable<bool> IsEnabled => Observable.Create<Unit>(observer => StateChangedBroadcastReceiver.StartObserving(_contextProvider(), observer))
		                                                .StartWith(Unit.Default)
		                                                .Select(_ => this.IsSupported && this.NfcAdapter.IsEnabled);

		#endregion

		#region Properties

		internal static AndroidNFCScanningService Instance { get; private set; }

		internal NfcAdapter NfcAdapter => _lazyNFCAdapter.Value;

		#endregion

		#region Methods

		public IObservable<INFCTag> ReadNFCTags(NFCScanningConfiguration configuration)
		{
			return Observable.Create<INFCTag>(tagObserver =>
			{
				bool hadSuccessfulScanning = false;
				// Tracks whether any tag other than a Content tag was delivered; only OnNext is
				// forwarded to the caller.
				var tempTagObserver = Observer.Create<INFCTag>(tag =>
				{
					hadSuccessfulScanning |= (tag.TagType != Contract.Media.NFC.TagType.Content);
					tagObserver.OnNext(tag);
				});
				
				// A fresh GUID per subscription keeps dictionary keys unique, since Add throws on
				// a duplicate.
				var scanningSessionId = Guid.NewGuid().ToString();

				this.SetSessionWrapperForScanningSession(scanningSessionId, configuration, tempTagObserver);

				var intent = new Intent(_contextProvider(), typeof(NFCScanningActivity));
				intent.PutExtra(NFCScanningActivity.ScanningSessionIdIntentExtraStringKey, scanningSessionId);
				// ClearTask with NewTask clears any existing task for the scanning activity before
				// it starts.
				intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
				_contextProvider().StartActivity(intent);

				return Disposable.Create(() =>
				{
					if (hadSuccessfulScanning && configuration.OnScanCompleteMessage != null)
					{
						// we leave the ongoing session on hanging so the sessions reaches the timeout
						// so the NFC reader remains on, but we show a completed message
						NFCScanningActivity.Instance?.InvalidateSession(configuration.OnScanCompleteMessage);
					}
					else
					{
						// remove the scanning session wrapper
						this.RemoveSessionWrapperForScanningSession(scanningSessionId);

						// Once the wrapper is removed, lookups for this session id return null.
						NFCScanningActivity.Instance?.InvalidateSession();
					}
				});
			});
		}

		private void SetSessionWrapperForScanningSession(string scanningSessionId, NFCScanningConfiguration scanningConfiguration, IObserver<INFCTag> tagObserver)
		{
			_scanningSessionWrapperMapping.Add(scanningSessionId, new NFCScanningSessionWrapper(scanningSessionId, scanningConfiguration, this.NfcAdapter, tagObserver));
		}

		private void RemoveSessionWrapperForScanningSession(string scanningSessionId)
		{
			if (!_scanningSessionWrapperMapping.ContainsKey(scanningSessionId))
			{
				return;
			}

			_scanningSessionWrapperMapping.Remove(scanningSessionId);
		}

		/// <summary>
		/// Returns null for an unknown or removed session id instead of throwing.
		/// </summary>
		internal NFCScanningSessionWrapper GetSessionWrapperForScanningSession(string scanningSessionId)
		{
			if (_scanningSessionWrapperMapping.TryGetValue(scanningSessionId, out var sessionWrapper))
			{
				return sessionWrapper;
			}

			return null;
		}

		#endregion

		#region Nested Types

		internal sealed class NFCScanningSessionWrapper
		{
			public NFCScanningSessionWrapper(
				string sessionId,
				NFCScanningConfiguration configuration,
				NfcAdapter nfcAdapter,
				IObserver<INFCTag> tagObserver)
			{
				this.SessionId = sessionId;
				this.Configuration = configuration;
				this.NfcAdapter = nfcAdapter;
				this.TagObserver = tagObserver;
			}

			#region Properties

			public string SessionId { get; }

			public NFCScanningConfiguration Configuration { get; }

			public NfcAdapter NfcAdapter { get; }

			public IObserver<INFCTag> TagObserver { get; }

			#endregion
		}

		internal class StateChangedBroadcastReceiver : BroadcastReceiver
		{
			readonly IObserver<Unit> _observer;

			public StateChangedBroadcastReceiver(IObserver<Unit> observer)
			{
				_observer = observer;
			}
				
			public override void OnReceive(Context context, Intent intent)
			{
				// Other actions are ignored and the broadcast's extras are not read; the IsEnabled
				// pipeline queries the adapter itself.
				if (intent.Action == NfcAdapter.ActionAdapterStateChanged)
				{
					_observer.OnNext(Unit.Default);
				}
			}
			
			public static IDisposable StartObserving(Context context, IObserver<Unit> observer)
			{
				var intentFilter = new IntentFilter(NfcAdapter.ActionAdapterStateChanged);
				var receiver = new StateChangedBroadcastReceiver(observer);
				
				context.RegisterReceiver(receiver, intentFilter);
				
				// Unregisters from the same context that was used to register.
				return Disposable.Create(() => context.UnregisterReceiver(receiver));
			}
		}

		#endregion

	}
}
