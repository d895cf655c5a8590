using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Constants;
using Business.Contract.IRepository.Base;
using Business.Contract.IRepository.Issue;
using Business.Contract.IService.Issue.Category;
using Business.Contract.Model.InspectionSiteDistribution;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Category;
using Business.Contract.Model.Site;
using Common.Contract.Event;
using Common.Contract.Logger;
using Common.Contract.Setting;
using Common.EnumConverter;
using Common.Event.Issue;
using Common.Extension;
using Common.Helper;
using Presentation.Contract.Extension;
using Presentation.Contract.Factory;
using Presentation.Contract.Helper;
using Presentation.Contract.Provider;
using Presentation.UI.Generic.Contract.Geolocation;
using Presentation.UI.Generic.Contract.Issue;
using Presentation.UI.Generic.Contract.Plan;
using Presentation.UI.Generic.Contract.WebView;
using EntitySynchronizer.Contract.Entity;
using Newtonsoft.Json;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Presentation.Contract.Constants;
using Presentation.UI.Generic.Contract.Debug;
using Common.Contract.Serialization;
using Common.Contract.Settings.Data;
using Common.Model.Event.User;
using Common.Reactive;

namespace Presentation.UI.Generic.PlanViewer.Control
{
    public partial class PlanViewerWebViewWrapper : DisposableReactiveObject, IPlanViewerLegendImageProvider
    {
    }
}
