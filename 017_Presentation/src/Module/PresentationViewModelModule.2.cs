using Autofac;
using Presentation.Contract.Context;
using Presentation.Contract.Service.PlanViewer;
using Presentation.Implementation.Presentation.ViewModel.Finder;
using Presentation.Implementation.Presentation.ViewModel.Form;
using Presentation.Implementation.Presentation.ViewModel.FormViewer.FormFieldInteractionHandler;
using Presentation.Implementation.Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using Presentation.Implementation.Presentation.ViewModel.Issue;
using Presentation.Implementation.Presentation.ViewModel.Issue.Detail;
using Presentation.Implementation.Presentation.ViewModel.Item.ItemAssign;
using Presentation.Implementation.Presentation.ViewModel.Item.ItemController;
using Presentation.Implementation.Presentation.ViewModel.Item.ItemDelete;
using Presentation.Implementation.Presentation.ViewModel.Item.ItemShare;
using Presentation.Implementation.Presentation.ViewModel.Item.ItemSubscribe;
using Presentation.Implementation.Presentation.ViewModel.LinkField;
using Presentation.Implementation.Presentation.ViewModel.LinkField.Reference;
using Presentation.Implementation.Presentation.ViewModel.LinkField.Report;
using Presentation.Implementation.Presentation.ViewModel.LinkField.Report.Control;
using Presentation.Implementation.Presentation.ViewModel.LinkField.Reports;
using Presentation.Implementation.Presentation.ViewModel.Location;
using Presentation.Implementation.Presentation.ViewModel.Menu;
using Presentation.Implementation.Presentation.ViewModel.Picker.Team.Issue;
using Presentation.Implementation.Presentation.ViewModel.Picker.Team.Process;
using Presentation.Implementation.Presentation.ViewModel.Picker.Team.Resource;
using Presentation.Implementation.Presentation.ViewModel.Picker.User.Issue;
using Presentation.Implementation.Presentation.ViewModel.Picker.User.Process;
using Presentation.Implementation.Presentation.ViewModel.Picker.User.Resource;
using Presentation.Implementation.Presentation.ViewModel.PlanViewer;
using Presentation.Implementation.Presentation.ViewModel.Process;
using Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad;
using Presentation.Implementation.Presentation.ViewModel.UnifiedSearch;
using Presentation.Implementation.Service.PlanViewer;
using Presentation.Service.FormViewer;
using Presentation.ViewModel.Form;
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.ItemAssign;
using Presentation.ViewModel.ItemController;
using Presentation.ViewModel.ItemShare;
using Presentation.ViewModel.ItemSubscribe;
using Presentation.ViewModel.LinkField.Reference;
using Presentation.ViewModel.LinkField.Reports.Control;
using Presentation.ViewModel.Picker.Team.Issue;
using Presentation.ViewModel.Picker.Team.Process;
using Presentation.ViewModel.Picker.Team.Resource;
using Presentation.ViewModel.Picker.User.Issue;
using Presentation.ViewModel.Picker.User.Process;
using Presentation.ViewModel.Picker.User.Resource;
using Presentation.ViewModel.Resource;
using Presentation.ViewModel.UnifiedSearch.Filter;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Form;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Issue;

namespace Presentation.Module {
    /// <summary>
    /// Autofac module for the presentation layer's view models, pickers, search filters and plan
    /// viewer services. Autofac calls Load when the module is passed to RegisterModule, but this
    /// class does not override Load. Registering it therefore adds no components to the container
    /// as it stands. Any type these screens resolve must be registered in a Load override here or
    /// elsewhere, or resolution fails at runtime rather than at build time. Components added here
    /// resolve only from a container built after the module is registered.
    /// </summary>
    public class PresentationViewModelModule : Autofac.Module {
    }
}
