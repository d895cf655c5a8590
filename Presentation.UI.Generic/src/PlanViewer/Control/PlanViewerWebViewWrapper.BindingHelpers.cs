/*
 * Pushes plan viewer state into the web page through reactive pipelines and script calls. The
 * drill-down pipeline is gated by DrawingIsDirty, which the drawing-load watch holds true until
 * the page reports that drawing as loaded. The add-session handler turns the state of a
 * place-and-add session into cancel, add, update or confirm calls. Each method keeps its
 * subscriptions in a disposable the caller passes in, so rebinding or a new session first disposes
 * what the previous call set up.
 */
using Common.Reactive;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.Provider;
using Presentation.UI.Generic.Contract.WebView;
using Presentation.ViewModel.PlanViewer.Control.Session;
using Presentation.ViewModel.PlanViewer.ItemViewModel;
using ReactiveUI;
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Presentation.UI.Generic.PlanViewer.Control
{
    public partial class PlanViewerWebViewWrapper : DisposableReactiveObject, IPlanViewerLegendImageProvider
    {
        /// <summary>
        /// Drill-downs are keyed by Id, so entries that share an Id collapse into one. AutoRefresh
        /// re-emits the whole collection when any item property changes. Items are marked dirty
        /// before the throttle, so the flag is set at once. Switch drops an older in-flight update
        /// when a newer one starts, so only the latest update's completion marks them clean.
        /// </summary>
        private void BindDrillDowns(ReadOnlyObservableCollection<PlanViewerDrillDownViewModel> drillDowns, SerialDisposable drillDownSerialDisposable, TimeSpan throttleTimeSpan)
        {
            var drillDownDisposables = new CompositeDisposable();
            // Assigning the serial disposable disposes the previous binding, so rebinding never
            // leaves two pipelines feeding the web page.
            drillDownSerialDisposable.Disposable = drillDownDisposables;

            // Pending drill-downs are applied only when CanApplyDrillDowns passes for the combined
            // state, and CombineLatest re-evaluates whenever DrawingIsDirty changes, so a change
            // made while loading is retried once the drawing loads.
            drillDowns.ToObservableChangeSet(x => x.Id)
                .AsObservableCache()
                .Connect()
                .AutoRefresh()
                .ToCollection()
                .CombineLatest(this.WhenAnyValue(x => x.DrawingIsDirty), (items, drawingIsDirty) => (DrillDowns: items, DrawingIsDirty: drawingIsDirty))
                .Where(x => !x.DrawingIsDirty)
                .Do(_ => MarkDrillDownsDirty())
                .Throttle(throttleTimeSpan)
                .ObserveOn(_schedulerProvider.MainThreadScheduler)
                .Select(x => UpdateDrillDowns(x.DrillDowns))
                .Switch()
                .ObserveOn(_schedulerProvider.MainThreadScheduler)
                .Subscribe(MarkDrillDownsClean, LogDrillDownsError)
                .DisposeWith(drillDownDisposables);
        }

        private void MarkDrawingDirtyUntilLoaded(string drawingId, CompositeDisposable drawingDisposables)
        {
            // Set before subscribing so the drawing counts as dirty from the start; only the first
            // load event for this drawingId clears it, and disposing drawingDisposables first
            // leaves it dirty.
            DrawingIsDirty = true;
            // Take(1) ends the watch after the first matching id, so later load events for the
            // same drawing do not change the flag again.
            _loadedDrawingSubject
                .Where(id => id == drawingId)
                .Take(1)
                .Subscribe(_ => DrawingIsDirty = false)
                .DisposeWith(drawingDisposables);
        }

        /// <summary>
        /// Each call sends at most one of cancelAdd, add or confirmAdd, depending on the session
        /// state, and subscribes for updates only while an add is in progress.
        /// </summary>
        private void SetAddIssueSession(BaseItemPlaceAndAddSession? session, SerialDisposable addIssueSessionSerialDisposable)
        {
            CompositeDisposable? compositeDisposable = null;
            // Replacing the serial disposable ends update subscriptions from the previous session
            // before the new state is sent.
            addIssueSessionSerialDisposable.Disposable = compositeDisposable = new CompositeDisposable();
            // A null session yields a null State through the null-conditional, which selects the
            // null case.
            switch (session?.State)
            {
                // No session is treated like a cancelled one, so clearing the session also cancels
                // placement in the page.
                case null:
                case ItemEditingState.Cancelled:
                    ((IWebViewDelegate)_webViewDelegate).EvaluateJavaScript("cancelAdd()", null);
                    break;

                // An InProgress session that is neither an issue nor a process session sends
                // nothing, but the previous subscriptions have still been disposed.
                case ItemEditingState.InProgress:
                    if (session is IssuePlaceAndAddSession issueSession)
                    {
                        // The message is camelCase JSON with null members left out, and it is
                        // placed directly in the script text as an object literal.
                        object issueSessionMessage = Serialize(ConvertIssuePlacementSession(issueSession));
                        ((IWebViewDelegate)_webViewDelegate).EvaluateJavaScript($"add({{'type': 'issue', 'viewObject': {issueSessionMessage}}})", null);

                        // WhenAnyPropertyChanged emits the session itself. Only draft color or
                        // icon changes resend it, and nothing is sent once the state has left
                        // InProgress.
                        issueSession
                            .WhenAnyPropertyChanged(
                                nameof(IssuePlaceAndAddSession.ItemDraftStatusColor),
                                nameof(IssuePlaceAndAddSession.ItemTemplateIcon)
                            ).Where(s => s.State == ItemEditingState.InProgress)
                            .Subscribe(s =>
                            {
                                object updatedIssueSessionMessage = Serialize(ConvertIssuePlacementSession(s));
                                ((IWebViewDelegate)_webViewDelegate).EvaluateJavaScript($"updateAddIssue({{ 'viewObject': {updatedIssueSessionMessage} }})", null);
                            }).DisposeWith(compositeDisposable);
                    }
                    else if (session is ProcessPlaceAndAddSession processPlaceAndAddSession)
                    {
                        object processSessionMessage = Serialize(ConvertProcessPlacementSession(processPlaceAndAddSession));
                        ((IWebViewDelegate)_webViewDelegate).EvaluateJavaScript($"add({{'type': 'process', 'viewObject': {processSessionMessage} }})", null);
                        // This is the same update path as for issues, but it calls
                        // updateAddProcess with the process conversion, which nests the tag in a
                        // placement template.
                        processPlaceAndAddSession
                            .WhenAnyPropertyChanged(
                            nameof(ProcessPlaceAndAddSession.ItemDraftStatusColor),
                            nameof(ProcessPlaceAndAddSession.ItemTemplateIcon)
                            ).Where(s => s.State == ItemEditingState.InProgress)
                            .Subscribe(s =>
                            {
                                object updatedProcessSessionMessage = Serialize(ConvertProcessPlacementSession(s));
                                ((IWebViewDelegate)_webViewDelegate).EvaluateJavaScript($"updateAddProcess({{ 'viewObject': {updatedProcessSessionMessage} }})", null);
                            }).DisposeWith(compositeDisposable);
                    }
                    break;

                // Confirmation sends a single call and adds no subscription, so the new composite
                // stays empty. A state matching no case only disposes the previous subscriptions.
                case ItemEditingState.PendingConfirmation:
                    ((IWebViewDelegate)_webViewDelegate).EvaluateJavaScript("confirmAdd()", null);
                    break;
            }
        }
    }
}
