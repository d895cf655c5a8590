/*
 * Binds the plan viewer web view to its control view model in both directions once
 * InitPlanViewerAsync has finished. View-model properties and editing sessions are turned into
 * JavaScript calls through _webViewDelegate. Named JavaScript messages from the page are
 * deserialized and turned into view-model updates, command invocations and session confirmations.
 * Editing follows one pattern: a session's state change sends the start, cancel or confirm script,
 * and the matching confirm message from the page carries the coordinates passed to ConfirmEditing.
 * All subscriptions from one run share a single CompositeDisposable. IsInitialized,
 * IsPlanViewerWebViewReady, _loadedDrawingSubject and the pending legend request are the state
 * these handlers share with the rest of the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Common.Drawing;
using Common.Extension;
using Common.Reactive.Extensions;
using DynamicData;
using DynamicData.Binding;
using Newtonsoft.Json;
using Presentation.Contract.Provider;
using Presentation.Exceptions;
using Presentation.UI.Generic.Contract.WebView;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer.Control.Session;
using Presentation.ViewModel.PlanViewer.ItemViewModel;
using ReactiveUI;

namespace Presentation.UI.Generic.PlanViewer.Control
{
	public partial class PlanViewerWebViewWrapper : 
		Common.Reactive.DisposableReactiveObject,
		global::Presentation.Contract.Provider.IPlanViewerLegendImageProvider
	{
        /// <summary>
        /// Each run builds a complete new set of bindings. IsInitialized ends up true only if every
        /// binding below was set up without an exception.
        /// </summary>
        private async Task InitializeViewAsync()
        {
            try
            {
                // Cleared first so the control reads as not initialized for the whole rebuild,
                // including the await below.
                this.IsInitialized = false;
                var disposable = new CompositeDisposable();
                // Every subscription in this method is added to this new CompositeDisposable,
                // which is handed to _bindingSerialDisposables so the bindings of one run are held
                // and released as a group.
                this._bindingSerialDisposables.Disposable = disposable;
                this._logger.Debug("Initialization...");
                // Bindings are created only after this await completes. If it throws, none of them
                // exist and the catch blocks at the end decide how the failure is reported.
                await this.InitPlanViewerAsync();
                // The same 250 ms span is handed to each Observe and Bind method below.
                var throttleTimeSpan = TimeSpan.FromMilliseconds(250);
                
                // ReloadPlanViewer
                this.WhenAnyObservable(x => x._planViewerControlViewModel.ReloadPlanViewer)
                    .Subscribe(_ =>
                    {
                        // A reload request only clears both flags here. The page reports readiness
                        // again through the PlanViewerReady or PlanViewerLoaded messages handled
                        // below.
                        _logger.Info("PlanViewer reloading initiated...");
                        this.IsPlanViewerWebViewReady = false;
                        this.IsInitialized = false;
                    })
                    .DisposeWith(disposable);
                
                // Add PlanViewer Control Configuration
                this.WhenAnyValue(x => x._planViewerControlViewModel.Placement)
                    .Subscribe(mode =>
                    {
                        _logger.Debug("Set planViewer configuration...");

                        // WhenAnyValue emits the current Placement at once, so the configuration
                        // is sent during initialization and again on every change.
                        // AllowTapPlacement is true only for DragAndTap; every other mode sends
                        // false.
                        var configuration = new Configuration
                        {
                            AllowTapPlacement = mode == Presentation.ViewModel.PlanViewer.Control.PlanViewerControlViewModel.PlacementMode.DragAndTap
                        };
                     
                        // The configuration is serialized to JSON and inlined as the object
                        // literal argument of the script call.
                        this._webViewDelegate.EvaluateJavaScript($"setPlanViewerConfiguration({JsonConvert.SerializeObject(configuration)});");
                    })
                    .DisposeWith(disposable);
                
                // Drawing states observation
                var highlightedStateSessions = this.ViewModel.HighlightedStateSessions
                    .ToObservableChangeSet()
                    .StartWithEmpty()
                    .ToCollection();
                // StartWithEmpty makes both collection observables emit an empty collection right
                // away, so their consumers do not wait for the first highlight or selection
                // change. These two observables are shared by the drawing, location, issue and
                // process observers below. On every non-null value of its watched property, each
                // of those observers is handed its own SerialDisposable, which is owned by
                // disposable.
                var selectedStateSessions = this.ViewModel.SelectedStateSessions
                    .ToObservableChangeSet()
                    .StartWithEmpty()
                    .ToCollection();
                
                // Drawing view model serial disposable
                var drawingSerialDisposable = new SerialDisposable().DisposeWith(disposable);
                // Observe drawing
                this.WhenAnyValue(x => x._planViewerControlViewModel.Drawing)
                    .Where(vm => vm != null)
                    .Subscribe(drawing => this.ObserveDrawing(drawing, drawingSerialDisposable, throttleTimeSpan, highlightedStateSessions, selectedStateSessions))
                    .DisposeWith(disposable);
                
                // Drawing highlights & selected states intervals serial disposable
                var locationSerialDisposable = new SerialDisposable().DisposeWith(disposable);
                // Observe items locations
                this.WhenAnyValue(x => x._planViewerControlViewModel.Locations)
                    .Where(l => l != null)
                    .Subscribe(locations => this.ObserveLocations(locations, locationSerialDisposable, throttleTimeSpan, highlightedStateSessions, selectedStateSessions))
                    .DisposeWith(disposable);
                
                // Issues & Process & DrillDown serial disposable
                var issueSerialDisposable = new SerialDisposable().DisposeWith(disposable);
                // Observe issues
                this.WhenAnyValue(x => x._planViewerControlViewModel.Issues)
                    .Where(i => i != null)
                    .Subscribe(issues => this.ObserveIssues(issues, issueSerialDisposable, throttleTimeSpan, highlightedStateSessions, selectedStateSessions))
                    .DisposeWith(disposable);
                
                // Processes get the same inputs as issues but a separate holder, so each kind of
                // item keeps its own subscriptions holder.
                var processSerialDisposable = new SerialDisposable().DisposeWith(disposable);
                // Observe process
                this.WhenAnyValue(x => x._planViewerControlViewModel.Processes)
                    .Where(i => i != null)
                    .Subscribe(processes => this.ObserveProcesses(processes, processSerialDisposable, throttleTimeSpan, highlightedStateSessions, selectedStateSessions))
                    .DisposeWith(disposable);
                
                // Drill downs receive only their holder and the time span, not the highlight and
                // selection collections.
                var drillDownSerialDisposable = new SerialDisposable().DisposeWith(disposable);
                // Observe drill downs
                this.WhenAnyValue(x => x._planViewerControlViewModel.DrillDowns)
                    .Where(dd => dd != null)
                    .Subscribe(drillDowns => this.BindDrillDowns(drillDowns, drillDownSerialDisposable, throttleTimeSpan))
                    .DisposeWith(disposable);
                
                // The selector watches both the session and its State, so a state change on the
                // same session triggers the observer again. A null session still comes through,
                // and SetAddIssueSession has to handle it.
                var addIssueSessionSerialDisposable = new SerialDisposable().DisposeWith(disposable);
                // The same holder is passed on every emission, so SetAddIssueSession receives one
                // SerialDisposable for every session it is given.
                this.WhenAnyValue(
                        x => x._planViewerControlViewModel.PlaceAndAddItemSession,
                        x => x._planViewerControlViewModel.PlaceAndAddItemSession.State,
                        (session, _) => session)
                    .Subscribe(session => this.SetAddIssueSession(session, addIssueSessionSerialDisposable))
                    .DisposeWith(disposable);

                // Item move sessions drive the page's move mode. A state other than the three
                // handled below sends no script.
                this.WhenAnyValue(
                        x => x._planViewerControlViewModel.MoveItemSession,
                        x => x._planViewerControlViewModel.MoveItemSession.State,
                        (session, _) => session)
                    .Subscribe(session =>
                    {
                        // A null session is treated like a cancellation, so clearing
                        // MoveItemSession also ends any move running on the page.
                        if (session == null || session.State == ItemEditingState.Cancelled)
                        {
                            this._webViewDelegate.EvaluateJavaScript($"cancelMove()");
                        }
                        else if (session.State == ItemEditingState.InProgress)
                        {
                            // Only issue and process move sessions start a move. An InProgress
                            // session of any other type sends nothing.
                            if (session is IssueMoveSession issueSessionMove)
                            {
                                // SerializeObject turns the id into a quoted, escaped JSON string,
                                // so a string IssueId of 42 yields moveIssue( { 'issue' : { 'id' :
                                // "42" } }).
                                this._webViewDelegate.EvaluateJavaScript($"moveIssue( {{ 'issue' : {{ 'id' : {JsonConvert.SerializeObject(issueSessionMove.IssueId)} }} }})");
                            }
                            else if (session is ProcessMoveSession processSessionMove)
                            {
                                this._webViewDelegate.EvaluateJavaScript($"moveProcess( {{ 'process' : {{ 'id' : {JsonConvert.SerializeObject(processSessionMove.ProcessId)} }} }})");
                            }
                        }
                        else if(session.State == ItemEditingState.PendingConfirmation)
                        {
                            // confirmMove is sent before highlights are cleared. The coordinates
                            // of the move come back through the PlanViewerConfirmMoveItem handler
                            // below, which calls ConfirmEditing on this session.
                            this._webViewDelegate.EvaluateJavaScript($"confirmMove()");
                            this._webViewDelegate.EvaluateJavaScript($"removeHighlightedAndSelectedObjects()");
                        }
                    })
                    .DisposeWith(disposable);
                
                this.WhenAnyValue(
                        x => x._planViewerControlViewModel.AddLocationSession,
                        x => x._planViewerControlViewModel.AddLocationSession.State,
                        (session, _) => session)
                    .Subscribe(session =>
                    {
                        // Uses the same three-state mapping as item moves, but with the add
                        // scripts. The PlanViewerConfirmAddLocation handler below is what confirms
                        // this session.
                        if (session == null || session.State == ItemEditingState.Cancelled)
                        {
                            this._webViewDelegate.EvaluateJavaScript($"cancelAdd()");
                        }
                        else if (session.State == ItemEditingState.InProgress)
                        {
                            // The location id is serialized into the viewObject literal; an id
                            // "L1" gives add({'type': 'location', 'viewObject': {'id': "L1" } });.
                            _webViewDelegate.EvaluateJavaScript($"add({{'type': 'location', 'viewObject': {{'id': {JsonConvert.SerializeObject(session.LocationId)} }} }});");
                        }
                        else if(session.State == ItemEditingState.PendingConfirmation)
                        {
                            _webViewDelegate.EvaluateJavaScript($"confirmAdd()");
                        }
                    })
                    .DisposeWith(disposable);
                
                this.WhenAnyValue(
                        x => x._planViewerControlViewModel.MoveLocationSession,
                        x => x._planViewerControlViewModel.MoveLocationSession.State,
                        (session, _) => session)
                    .Subscribe(session =>
                    {
                        // Moving a location mirrors moving an item, except that starting the move
                        // also highlights the location and its items, and cancelling sends only
                        // cancelMove without clearing highlights.
                        if (session == null || session.State == ItemEditingState.Cancelled)
                        {
                            this._webViewDelegate.EvaluateJavaScript($"cancelMove()");
                        }
                        else if (session.State == ItemEditingState.InProgress)
                        {
                            this._webViewDelegate.EvaluateJavaScript($"moveLocation( {{ 'location' : {{ 'id' : {JsonConvert.SerializeObject(session.LocationId)} }} }})");
                            // Sent after moveLocation, with the same serialized id.
                            this._webViewDelegate.EvaluateJavaScript($"highlightLocationAndItems( {{ 'locationId' : {JsonConvert.SerializeObject(session.LocationId)} }})");
                        }
                        else if(session.State == ItemEditingState.PendingConfirmation)
                        {
                            this._webViewDelegate.EvaluateJavaScript($"confirmMove()");
                            // Clears the highlight added when the move began. The
                            // PlanViewerConfirmMoveLocation handler below supplies the coordinates
                            // to ConfirmEditing.
                            this._webViewDelegate.EvaluateJavaScript($"removeHighlightedAndSelectedObjects()");
                        }
                    })
                    .DisposeWith(disposable);
                
                this.WhenAnyValue(
                        x => x._planViewerControlViewModel.SelectLocationSession,
                        x => x._planViewerControlViewModel.SelectLocationSession.State,
                        (session, state) => session)
                    .Subscribe(session =>
                    {
                        // Every case other than an InProgress session, null included, clears
                        // highlights and selection on the page.
                        if (session == null || session.State != ItemSelectionState.InProgress)
                        {
                            this._webViewDelegate.EvaluateJavaScript($"removeHighlightedAndSelectedObjects()");
                        }
                        else if(session.State == ItemSelectionState.InProgress)
                        {
                            // A null or empty LocationIds list highlights all locations. Otherwise
                            // only the listed ones are highlighted; ["A","B"] gives
                            // highlightLocations( { 'locationIds' : ["A","B"] }).
                            if (session.LocationIds == null || !session.LocationIds.Any())
                            {
                                this._webViewDelegate.EvaluateJavaScript($"highlightAllLocations()");
                            }
                            else
                            {
                                // Independently of this session, the observer that follows also
                                // clears page highlights whenever HighlightedStateSessions drops
                                // to zero items.
                                this._webViewDelegate.EvaluateJavaScript($"highlightLocations( {{ 'locationIds' : {JsonConvert.SerializeObject(session.LocationIds)} }})");
                            }
                        }
                    })
                    .DisposeWith(disposable);
                
                // Selection & Highlight
                this.ViewModel.HighlightedStateSessions
                    .ObserveCount()
                    .Where(c => c == 0)
                    .Subscribe(_ => this._webViewDelegate.EvaluateJavaScript($"removeHighlightedAndSelectedObjects()"))
                    .DisposeWith(disposable);

                // Specific JsMessage
                this._webViewDelegate.JsMessages("PlanViewerReady")
                    .Where(d => d != null)
                    .Subscribe(
                        d =>
                        {
                            _logger.Trace("PV Ready!");
                            // PlanViewerReady sets readiness without a drawing id.
                            // PlanViewerLoaded below also sets it, after reading the id.
                            this.IsPlanViewerWebViewReady = true;
                        })
                    .DisposeWith(disposable);

                this._webViewDelegate.JsMessages("PlanViewerCameraChange")
                    .Where(d => d != null)
                    .Select(DeserializeJsMessage<CameraInfo>)
                    .Subscribe(
                        d =>
                        {
                            // Camera moves on the page are written to ViewModel.CameraInfo. When a
                            // drawing loads, the camera is read back from
                            // _planViewerControlViewModel.CameraInfo.
                            this.ViewModel.CameraInfo = d;
                        })
                    .DisposeWith(disposable);

                this._webViewDelegate.JsMessages("PlanViewerError")
                    .Where(d => d != null)
                    .Select(DeserializeJsMessage<ErrorEvent>)
                    .Subscribe(
                        errorEvent =>
                        {
                            // Every error message becomes an exception; a null message gives an
                            // exception with an empty message.
                            Exception exception = new Exception(errorEvent.Message ?? string.Empty);
                            // Only event types found in _knownRenderingExceptionEventTypeMapping
                            // are wrapped in a ViewerControlRenderingException, which carries the
                            // mapped severity and keeps the plain exception as its inner
                            // exception. Unknown types pass on unwrapped. A null EventType is
                            // replaced before the lookup, so no null key reaches it.
                            if (_knownRenderingExceptionEventTypeMapping.TryGetValue(
                                    errorEvent.EventType ?? string.Empty,
                                    out var severity))
                            {
                                exception = new ViewerControlRenderingException(errorEvent.EventType, exception, severity);
                            }
                            // Nothing is reported while ViewModel is null.
                            ViewModel?.RenderingExceptionObserver.OnNext(exception);
                        })
                    .DisposeWith(disposable);

                this._webViewDelegate.Exceptions
                    .Subscribe(ex =>
                    {
                        // Only WebViewRenderingException instances from the delegate are handled;
                        // other exceptions on this stream are ignored here.
                        if (ex is WebViewRenderingException)
                        {
                            this.HandleRenderingException(ex);
                        }
                    })
                    .DisposeWith(disposable);

                this._webViewDelegate.JsMessages("PlanViewerLoadingProgress")
                    .Where(d => d != null)
                    .Subscribe(
                        d =>
                        {
                            // Progress is only traced and changes no state.
                            _logger.Trace($"Loading progress {d.Data}...");
                        })
                    .DisposeWith(disposable);

                this._webViewDelegate.JsMessages("PlanViewerLoaded")
                    .Where(d => d != null)
                    .SelectMany(d =>
                        {
                            // For each load message, the drawing id is read from the page by
                            // script. SelectMany flattens the asynchronous result into the stream,
                            // and null results are dropped by the filters that follow.
                            return this._webViewDelegate
                                .EvaluateJavaScriptAsync("talreren.planViewer.getDrawing().id")
                                .ToObservable();
                        })
                    .Select(id => id?.ToString())
                    .Where(id => id != null)
                    .Subscribe(
                        id =>
                        {
                            _logger.Trace($"Drawing {id} ready!!");
                            // Publishing the id feeds the camera restore subscribed to
                            // _loadedDrawingSubject below.
                            _loadedDrawingSubject.OnNext(id);
                            this.IsPlanViewerWebViewReady = true;
                        })
                    .DisposeWith(disposable);
                
                // For each loaded drawing id, the camera stored on _planViewerControlViewModel is
                // applied again, so the stored view is reapplied after each load. If no camera is
                // stored, nothing is applied.
                _loadedDrawingSubject
                    .Where(id => id != null)
                    .Select(_ => _planViewerControlViewModel.CameraInfo)
                    .Where(cameraInfo => cameraInfo != null)
                    .Subscribe(cameraInfo =>
                    {
                        this.SetCameraInfoAsync(cameraInfo).ToObservable();
                    })
                    .DisposeWith(disposable);

                // Location clicks go to ProcessLocationSelection with no mode filter here, unlike
                // item and drill-down clicks.
                this._webViewDelegate.JsMessages("PlanViewerLocationClick")
                    .Select(DeserializeJsMessage<LocationEntitySelectionMessage>)
                    .Where(d => d != null)
                    .Subscribe(ProcessLocationSelection)
                    .DisposeWith(disposable);

                // Item clicks are ignored unless the view model is in Browsing mode.
                IObservable<IEnumerable<IPlanViewerItemViewModel>> willSelectItems = this._webViewDelegate.JsMessages("PlanViewerItemClick")
                    .Select(DeserializeJsMessage<ItemEntitySelectionMessage>)
                    .Where(d => d != null)
                    .Where(_ => this.ViewModel.Mode == PlanViewerControlViewModel.PlanViewerMode.Browsing)
                    .Select(selectionMessage =>
                    {
                        _logger.Trace("Items clicked...");
                        // Stored before the lookup, so the popover from the latest click is kept
                        // even when no listed id matches a known item.
                        _itemLastPopover = selectionMessage.Popover;
                        
                        // Null id lists become empty sets, so a message that carries only IssueIds
                        // still works. The sets keep each membership test constant time.
                        var selectedIssueIdHashSet = new HashSet<string>(selectionMessage.IssueIds ?? Enumerable.Empty<string>());
                        var selectedProcessIdHashSet = new HashSet<string>(selectionMessage.ProcessIds ?? Enumerable.Empty<string>());

                        var filteredIssues = _planViewerControlViewModel
                            .Issues
                            .Where(i => selectedIssueIdHashSet.Contains(i.Id))
                            .Cast<IPlanViewerItemViewModel>();
                        var filteredProcess = _planViewerControlViewModel
                            .Processes
                            .Where(i => selectedProcessIdHashSet.Contains(i.Id))
                            .Cast<IPlanViewerItemViewModel>();
                        
                        // The result lists matching issues first, then processes, in the order of
                        // the view-model collections rather than the message, and unknown ids are
                        // dropped. For example, IssueIds ["i2","i1"] with Issues [i1,i2,i3] gives
                        // [i1,i2].
                        return filteredIssues.Concat(filteredProcess).ToList();

                    });

                // InvokeCommand runs SelectItemsCommand with each list and skips a value while the
                // command cannot execute.
                willSelectItems.InvokeCommand(this,  t  => t.ViewModel.SelectItemsCommand)
                   .DisposeWith(disposable);

                IObservable<PlanViewerDrillDownViewModel> willSelectDrillDown = this._webViewDelegate.JsMessages("PlanViewerDrillDownClick")
                    .Select(DeserializeJsMessage<DrillDownEntitySelectionMessage>)
                    .Where(d => d != null)
                    .Where(_ => this.ViewModel.Mode == PlanViewerControlViewModel.PlanViewerMode.Browsing)
                    .Select(selectionMessage =>
                    {
                        // Only the first drill-down id is used; the rest of the list is ignored.
                        string? selectedDrillDownId = selectionMessage.DrillDownIds?.FirstOrDefault();
                        _logger.Trace($"DrillDown clicked... [id: {selectedDrillDownId}]");
                        // When no drill down has that id, null is passed to the command.
                        return _planViewerControlViewModel.DrillDowns.FirstOrDefault(dd => dd.Id == selectedDrillDownId);
                    });
                
                willSelectDrillDown.InvokeCommand(this, t => t.ViewModel.SelectDrillDownCommand)
                    .DisposeWith(disposable);

                this._webViewDelegate.JsMessages("PlanViewerAddItemLocationSelected")
                    .Where(d => d != null)
                    .Subscribe(
                        message =>
                        {
                            // Only traced; the add itself is confirmed through
                            // PlanViewerConfirmAddItem below.
                            _logger.Trace("New item pin inserted...");
                        })
                    .DisposeWith(disposable);

                this._webViewDelegate.JsMessages("PlanViewerConfirmAddItem")
                    .Select(DeserializeJsMessage<LocatedItem>)
                    .Where(e => e != null)
                    .Subscribe(
                        entity =>
                        {
                            // The page's X and Y become the PointD that ConfirmEditing receives on
                            // PlaceAndAddItemSession.
                            _logger.Trace("Item added...");
                            // Confirm placement/addition
                            this._planViewerControlViewModel.PlaceAndAddItemSession.ConfirmEditing(new PointD(entity.X, entity.Y));
                        })
                    .DisposeWith(disposable);

                // A long press uses the same id matching as an item click. It invokes
                // MoreActionOnItemsCommand instead and leaves _itemLastPopover unchanged.
                this._webViewDelegate.JsMessages("PlanViewerItemPress")
                    .Select(DeserializeJsMessage<ItemEntitySelectionMessage>)
                    .Where(_ => this.ViewModel.Mode == PlanViewerControlViewModel.PlanViewerMode.Browsing)
                    .Select(selectionMessage =>
                    {
                        _logger.Trace("Long press on items...");

                        var selectedIssueIdHashSet = new HashSet<string>(selectionMessage.IssueIds ?? Enumerable.Empty<string>());
                        var selectedProcessIdHashSet = new HashSet<string>(selectionMessage.ProcessIds ?? Enumerable.Empty<string>());

                        var filteredIssues = _planViewerControlViewModel.Issues.Where(i => selectedIssueIdHashSet.Contains(i.Id)).Cast<IPlanViewerItemViewModel>();
                        var filteredProcess = _planViewerControlViewModel.Processes.Where(i => selectedProcessIdHashSet.Contains(i.Id)).Cast<IPlanViewerItemViewModel>();

                        // AsEnumerable types the list as IEnumerable<IPlanViewerItemViewModel>.
                        return filteredIssues.Concat(filteredProcess).ToList().AsEnumerable();
                    })
                    .InvokeCommand(this, t => t.ViewModel.MoreActionOnItemsCommand)
                    .DisposeWith(disposable);

                this._webViewDelegate.JsMessages("PlanViewerConfirmMoveItem")
                    .Select(DeserializeJsMessage<LocatedItem>)
                    .Where(e => e != null)
                    .Subscribe(
                        entity =>
                        {
                            _logger.Trace("Item moved...");
                            // Without a current MoveItemSession, the confirmation is dropped.
                            this._planViewerControlViewModel.MoveItemSession?.ConfirmEditing(new PointD(entity.X, entity.Y));
                        })
                    .DisposeWith(disposable);

                // On CONFIRME add
                this._webViewDelegate.JsMessages("PlanViewerConfirmAddLocation")
                    .Where(e => e != null)
                    .Subscribe(
                        message =>
                        {
                            // The same message is read twice: as LocatedItem for the coordinates
                            // and as LocationSelectionSession for the location id.
                            var entity = this.DeserializeJsMessage<LocatedItem>(message);
                            var rs = this.DeserializeJsMessage<LocationSelectionSession>(message);
                            // Only the first location id is used.
                            var locationId = rs.LocationIds?.FirstOrDefault();

                            _logger.Trace("Location added...");
                            // Confirm placement/addition
                            this._planViewerControlViewModel.AddLocationSession.ConfirmEditing(new PointD(entity.X, entity.Y));
                            // After the session is confirmed, the location with that id is removed
                            // from the plan viewer; a null id is serialized as null.
                            this._webViewDelegate.EvaluateJavaScriptAsync(
                                $"talreren.planViewer.removeLocation({{ location: {{ id : {JsonConvert.SerializeObject(locationId)}}} }});");
                        })
                    .DisposeWith(disposable);

                // A long press on a location resolves the first id against ViewModel.Locations,
                // only in Browsing mode. When no location matches, null is passed to the command.
                IObservable<PlanViewerLocationViewModel> willLongPressLocation = _webViewDelegate.JsMessages("PlanViewerLocationPress")
                    .Select(DeserializeJsMessage<LocationEntitySelectionMessage>)
                    .Where(_ => this.ViewModel.Mode == PlanViewerControlViewModel.PlanViewerMode.Browsing)
                    .Select(selectionMessage =>
                    {
                        _logger.Trace("Long press on location...");
                        string? locationId = selectionMessage.LocationIds?.FirstOrDefault();
                        return this.ViewModel.Locations.FirstOrDefault(l => l.Id == locationId);
                    });
                
                willLongPressLocation.InvokeCommand(this,  t  => t.ViewModel.MoreActionOnLocationCommand)
                    .DisposeWith(disposable);

                this._webViewDelegate.JsMessages("PlanViewerConfirmMoveLocation")
                    .Select(DeserializeJsMessage<LocatedItem>)
                    .Where(e => e != null)
                    .Subscribe(
                        entity =>
                        {
                            _logger.Trace("Location moved...");
                            // Confirms MoveLocationSession with the coordinates reported by the
                            // page.
                            this._planViewerControlViewModel.MoveLocationSession.ConfirmEditing(new PointD(entity.X, entity.Y));
                        })
                    .DisposeWith(disposable);

                _webViewDelegate.JsMessages("UpdateLegendImages")
                    .Where( msg => msg != null)
                    .Subscribe(msg =>
                    {
                        this._logger.Trace("UpdateLegendImages ...");
                        // Messages that arrive with no pending legend request are ignored.
                        if (_legendGenerationTaskCompletionSource != null)
                        {
                            try
                            {
                                // The message data is parsed as JSON into the mapper. Any failure
                                // while parsing or building the list faults the pending task
                                // instead of escaping the subscription.
                                var mapper = JsonConvert.DeserializeObject<LegendImageResultJsonMapper>(msg.Data);
                                var legendImages = new List<ILegendImage>();
                                // Template group images come first, followed by four fixed entries
                                // in this order: item pin, item note, location and drill down.
                                legendImages.AddRange(mapper.TemplateGroups);
                                legendImages.Add(new LegendImage()
                                {
                                    Type = LegendType.ItemPin,
                                    ImageStream = mapper.MultiPinImage.FromDataURLToByteStream,
                                });
                                legendImages.Add(new LegendImage()
                                {
                                    Type = LegendType.ItemNote,
                                    ImageStream = mapper.NoteImage.FromDataURLToByteStream,
                                });
                                legendImages.Add(new LegendImage()
                                {
                                    Type = LegendType.Location,
                                    ImageStream = mapper.LocationImage.FromDataURLToByteStream,
                                });
                                legendImages.Add(new LegendImage()
                                {
                                    Type = LegendType.Drilldown,
                                    ImageStream = mapper.DrilldownImage.FromDataURLToByteStream,
                                });
                                // TrySetResult does not throw if the task has already completed.
                                _legendGenerationTaskCompletionSource.TrySetResult(legendImages);
                                // Clearing the field makes later UpdateLegendImages messages a
                                // no-op until a new request sets it again.
                                _legendGenerationTaskCompletionSource = null;
                            }
                            catch (Exception e)
                            {
                                // Passes the error to whoever awaits the legend task.
                                _legendGenerationTaskCompletionSource.TrySetException(e);
                            }
                        }
                    })
                    .DisposeWith(disposable);
                
                // Reached only when every binding above has been created.
                this.IsInitialized = true;
            }
            catch (ObjectDisposedException ex)
            {
                // A disposal during initialization is only logged and is not reported as a
                // rendering problem; IsInitialized stays false.
                this._logger.Error(ex);
            }
            catch (Exception ex)
            {
                // Any other failure, including one from InitPlanViewerAsync, goes to
                // HandleRenderingException, and IsInitialized stays false.
                this.HandleRenderingException(ex);
            }
        }
    }
}
