using JetBrains.Annotations;
using Common.Reactive;
using Newtonsoft.Json;
using Presentation.Contract.Provider;
using Presentation.Extension;
using Presentation.UI.Generic.Contract.WebView;
using Presentation.UI.Generic.Extension;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer.Control.Session;
using Presentation.ViewModel.PlanViewer.ItemViewModel;
using ReactiveUI.Fody.Helpers;
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using Presentation.UI.Generic.Contract.PlanViewer;
using Common.Extension;

namespace Presentation.UI.Generic.PlanViewer.Control
{
    public partial class PlanViewerWebViewWrapper : DisposableReactiveObject, IPlanViewerLegendImageProvider
    {
        private void OnNewPinInserted(IJsMessage message)
        {
            _logger.Trace($"New item pin inserted...");
        }

        private void OnItemAdded(LocatedItem entity)
        {
            _logger.Trace($"Item added...");
            _planViewerControlViewModel.PlaceAndAddItemSession.ConfirmEditing(new Common.Drawing.PointD(entity.X, entity.Y));
        }

        private bool IsItemSelectionAllowed(ItemEntitySelectionMessage selectionMessage)
        {
            return this.ViewModel.Mode == PlanViewerControlViewModel.PlanViewerMode.Browsing;
        }

        private IEnumerable<IPlanViewerItemViewModel> GetSelectedItems(ItemEntitySelectionMessage selectionMessage)
        {
            _logger.Trace($"Long press on items...");

            var selectedIssueIdHashSet = new HashSet<string>(selectionMessage.IssueIds ?? Enumerable.Empty<string>());
            var selectedProcessIdHashSet = new HashSet<string>(selectionMessage.ProcessIds ?? Enumerable.Empty<string>());

            IEnumerable<IPlanViewerItemViewModel> issues =
                from issue in _planViewerControlViewModel.Issues
                where selectedIssueIdHashSet.Contains(issue.Id)
                select issue;

            IEnumerable<IPlanViewerItemViewModel> processes =
                from process in _planViewerControlViewModel.Processes
                where selectedProcessIdHashSet.Contains(process.Id)
                select process;

            return issues.Concat(processes).ToList();
        }

        private void OnItemMoved(LocatedItem entity)
        {
            _logger.Trace($"Item moved...");
            _planViewerControlViewModel.MoveItemSession?.ConfirmEditing(new Common.Drawing.PointD(entity.X, entity.Y));
        }

        private void OnLocationAdded(IJsMessage message)
        {
            var item = this.DeserializeJsMessage<LocatedItem>(message);
            var locationIds = this.DeserializeJsMessage<LocationSelectionSession>(message).LocationIds;
            var locationId = locationIds?.FirstOrDefault();

            _logger.Trace($"Location added...");
            _planViewerControlViewModel.AddLocationSession.ConfirmEditing(new Common.Drawing.PointD(item.X, item.Y));

            _webViewDelegate.EvaluateJavaScriptAsync(
                $"talreren.planViewer.removeLocation({{ location: {{ id : \"{locationId}\"}} }});");
        }

        private bool IsLocationSelectionAllowed(LocationEntitySelectionMessage selectionMessage)
        {
            return this.ViewModel.Mode == PlanViewerControlViewModel.PlanViewerMode.Browsing;
        }

        private PlanViewerLocationViewModel GetSelectedLocation(LocationEntitySelectionMessage selectionMessage)
        {
            _logger.Trace($"Long press on location...");

            var locationId = selectionMessage.LocationIds?.FirstOrDefault();

            return this.ViewModel.Locations.FirstOrDefault(l => l.Id == locationId);
        }

        private void OnLocationMoved(LocatedItem entity)
        {
            _logger.Trace($"Location moved...");
            _planViewerControlViewModel.MoveLocationSession.ConfirmEditing(new Common.Drawing.PointD(entity.X, entity.Y));
        }

        private void OnUpdateLegendImages(IJsMessage msg)
        {
            _logger.Trace($"UpdateLegendImages ...");

            if (_legendGenerationTaskCompletionSource != null)
            {
                try
                {
                    var m = JsonConvert.DeserializeObject<LegendImageResultJsonMapper>(msg.Data);

                    var legends = new List<ILegendImage>();

                    legends.AddRange(m.TemplateGroups);
                    legends.Add(new LegendImage
                        {
                            Type = LegendType.ItemPin,
                            ImageStream = m.MultiPinImage.FromDataURLToByteStream,
                        }
                    );
                    legends.Add(new LegendImage
                        {
                            Type = LegendType.ItemNote,
                            ImageStream = m.NoteImage.FromDataURLToByteStream,
                        }
                    );
                    legends.Add(new LegendImage
                        {
                            Type = LegendType.Location,
                            ImageStream = m.LocationImage.FromDataURLToByteStream,
                        }
                    );
                    legends.Add(new LegendImage
                        {
                            Type = LegendType.Drilldown,
                            ImageStream = m.DrilldownImage.FromDataURLToByteStream,
                        }
                    );

                    _legendGenerationTaskCompletionSource.TrySetResult(legends);
                    _legendGenerationTaskCompletionSource = null;
                }
                catch (Exception e)
                {
                    _legendGenerationTaskCompletionSource.TrySetException(e);
                }
            }
        }

        private object ConvertIssueItem(PlanViewerIssueViewModel issue)
        {
            return ConvertIssue(issue);
        }

        public class Configuration
        {
            [JsonProperty("allowTapPlacement")]
            public bool AllowTapPlacement { get; set; }
        }

        class LocatedItem
        {
            [JsonProperty("X")]
            public double X { get; set; }

            [JsonProperty("Y")]
            public double Y { get; set; }
        }

        abstract class BaseEntitySelectionMessage
        {
            [JsonProperty("Popover")]
            public Popover Popover { get; set; }
        }

        class LocationEntitySelectionMessage : BaseEntitySelectionMessage
        {
            [JsonProperty("LocationIds")]
            public IList<string> LocationIds { get; set; }
        }

        class DrillDownEntitySelectionMessage : BaseEntitySelectionMessage
        {
            [JsonProperty("DrillDownIds")]
            public IList<string> DrillDownIds { get; set; }
        }

        class ItemEntitySelectionMessage : BaseEntitySelectionMessage
        {
            [JsonProperty("IssueIds")]
            public IList<string> IssueIds { get; set; }

            [JsonProperty("ProcessIds")]
            public IList<string> ProcessIds { get; set; }
        }

        class CameraInfo : IPlanViewerCameraInfo
        {
            [JsonProperty("x")]
            public double X { get; set; }

            [JsonProperty("y")]
            public double Y { get; set; }

            [JsonProperty("zoom")]
            public double Zoom { get; set; }
        }

        class ErrorEvent
        {
            [JsonProperty("type")]
            public string EventType { get; set; }

            [JsonProperty("message")]
            public string Message { get; set; }
        }

        public class Popover
        {
            public Popover()
            {
            }

            public Popover(System.Drawing.Point point)
            {
                X = point.X;
                Y = point.Y;
            }

            public Popover(Common.Drawing.PointD point)
            {
                X = point.X;
                Y = point.Y;
            }

            [JsonProperty("X")]
            public double X { get; set; }

            [JsonProperty("Y")]
            public double Y { get; set; }

            public Common.Drawing.PointD ToPointD()
            {
                return new Common.Drawing.PointD(X, Y);
            }
        }

        class LegendImage : ILegendImage
        {
            public LegendType Type { get; set; }
            public Func<Stream> ImageStream { get; set; }
        }

        class LegendImageResultJsonMapper
        {
            [JsonProperty("templates")]
            public IList<ItemTemplateGroupLegendImageJsonMapper> TemplateGroups { get; set; }

            [JsonProperty("multiplePin")]
            public string MultiPinImage { get; set; }

            [JsonProperty("note")]
            public string NoteImage { get; set; }

            [JsonProperty("location")]
            public string LocationImage { get; set; }

            [JsonProperty("drilldown")]
            public string DrilldownImage { get; set; }
        }

        class ItemTemplateGroupLegendImageJsonMapper : IItemTemplateGroupLegendImage
        {
            [JsonProperty("id")]
            public string Id { get; set; }

            [JsonProperty("title")]
            public string TemplateTitle { get; set; }

            [JsonIgnore]
            public LegendType Type
            {
                get { return LegendType.ItemTemplateGroup; }
            }

            [JsonIgnore]
            public Func<Stream> ImageStream
            {
                get { return () => Image.FromDataURLToByteStream(); }
            }

            [JsonIgnore]
            public IEnumerable<IItemStatusLegendImage> StatusLegendImages
            {
                get { return StatusLegendImageMappers; }
            }

            [JsonProperty("statuses")]
            public IList<ItemStatusLegendImageJsonMapper> StatusLegendImageMappers { get; set; }

            [JsonProperty("image")]
            public string Image { get; set; }
        }

        class ItemStatusLegendImageJsonMapper : IItemStatusLegendImage
        {
            [JsonIgnore]
            public IEnumerable<IItemStatusLegendGroup> LegendGroups
            {
                get { return LegendGroupMappers; }
            }

            [JsonIgnore]
            public LegendType Type
            {
                get { return LegendType.ItemTemplateGroup; }
            }

            [JsonIgnore]
            public Func<Stream> ImageStream
            {
                get { return () => Image.FromDataURLToByteStream(); }
            }

            [JsonProperty("image")]
            public string Image { get; set; }

            [JsonProperty("groups")]
            public IList<ItemStatusLegendGroupJsonMapper> LegendGroupMappers { get; set; }
        }

        class ItemStatusLegendGroupJsonMapper : IItemStatusLegendGroup
        {
            [JsonProperty("templateId")]
            public string TemplateId { get; set; }

            [JsonProperty("templateTitle")]
            public string TemplateTitle { get; set; }

            [JsonIgnore]
            public IEnumerable<IStatusItem> Items
            {
                get { return ItemMappers; }
            }

            [JsonProperty("items")]
            public IList<StatusItemJsonMapper> ItemMappers { get; set; }
        }

        class StatusItemJsonMapper : IStatusItem
        {
            [JsonProperty("statusId")]
            public string StatusId { get; set; }

            [JsonProperty("statusTitle")]
            public string StatusTitle { get; set; }
        }

        private class PlanViewerWebViewDelegateWebViewDisposedExceptionCatcherDecorator
       : WebViewDelegateWebViewDisposedExceptionCatcherDecorator<IPlanViewerWebViewDelegate>,
           IPlanViewerWebViewDelegate
        {
            /// <summary>
            /// The injection-friendly constructor
            /// </summary>
            public PlanViewerWebViewDelegateWebViewDisposedExceptionCatcherDecorator(
                [NotNull] IPlanViewerWebViewDelegate innerWebViewDelegate,
                [CanBeNull] IObserver<WebViewDisposedException> objectDisposedExceptionObserver = null
            ) : base(innerWebViewDelegate, objectDisposedExceptionObserver)
            {
            }

            public Task InitPlanViewerWebViewAsync()
            {
                return ExecuteAndReturnCatchingObjectDisposedExceptionAsync(
                    WebViewDelegate.InitPlanViewerWebViewAsync);
            }
        }

        public sealed class SelectedItem<T>
        {
            public SelectedItem(Popover popover, T item)
            {
                Popover = popover;
                Item = item;
            }


            public Popover Popover { get; }

            public T Item { get; }
        }

        public sealed class SelectedItems<T>
        {
            public SelectedItems(Popover popover, ReadOnlyObservableCollection<T> items)
            {
                Popover = popover;
                Items = items;
            }

            public Popover Popover { get; }

            public ReadOnlyObservableCollection<T> Items { get; }
        }
    }
}
