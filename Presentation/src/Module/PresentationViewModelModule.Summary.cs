using Autofac;
using Presentation.Contract.Context;
using Presentation.Contract.Service.PlanViewer;
using Presentation.Implementation.Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using Presentation.Implementation.Presentation.ViewModel.Issue;
using Presentation.Implementation.Presentation.ViewModel.Issue.Detail;
using Presentation.Implementation.Presentation.ViewModel.LinkField;
using Presentation.Implementation.Presentation.ViewModel.LinkField.Reference;
using Presentation.Implementation.Presentation.ViewModel.Menu;
using Presentation.Implementation.Presentation.ViewModel.PlanViewer;
using Presentation.Implementation.Presentation.ViewModel.Process;
using Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad;
using Presentation.Implementation.Presentation.ViewModel.UnifiedSearch;
using Presentation.ViewModel.Form;
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.ItemAssign;
using Presentation.ViewModel.ItemController;
using Presentation.ViewModel.ItemShare;
using Presentation.ViewModel.ItemSubscribe;
using Presentation.ViewModel.LinkField.Reference;
using Presentation.ViewModel.Resource;
using Presentation.ViewModel.UnifiedSearch.Filter;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Form;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Issue;

namespace Presentation.Module {
    /// <summary>
    /// Autofac module for the presentation layer's view models, pickers, search filters and plan
    /// viewer services. Autofac calls Load when the module is passed to RegisterModule; Load runs
    /// the registrations of every part of this class. Any type these screens resolve must be
    /// registered there, or resolution fails at runtime rather than at build time. Components
    /// added here resolve only from a container built after the module is registered.
    /// </summary>
    public partial class PresentationViewModelModule : Autofac.Module {
    }
}
