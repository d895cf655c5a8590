/*
 * Lets the user pick a team, team profile or user in a modal team picker and writes the choice to
 * a team-list field, or clears it. Each call builds a fresh picker view model from the injected
 * factory and presents it through the navigation service. It then awaits the picker's first
 * action. The field is written only after the picker reports it is no longer shown. A cancel
 * returns false and leaves the field unchanged.
 */
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Team;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using Presentation.ViewModel.Picker.Team;
using ReactiveUI;
using System;

namespace Presentation.ViewModel.FormViewer.Control.FieldPickerSetter
{
    public class TeamListFieldPickerSetter : BaseFieldPickerSetter
    {
        #region Fields


        private readonly INavigationService _navigationService;
        /// <summary>
        /// Builds a picker view model from options; it is called once per pick, so each
        /// presentation gets its own view model.
        /// </summary>
        private readonly Func<TeamPickerViewModel.TeamPickerOptions?, TeamPickerViewModel> _teamPickerViewModelFactory;


        #endregion


        #region Instance Setup


        public TeamListFieldPickerSetter(
            ILogger logger,
            IFormFieldValueSetterResolver formFieldValueSetterResolver,
            ISchedulerProvider schedulerProvider,
            INavigationService navigationService,
            Func<TeamPickerViewModel.TeamPickerOptions?, TeamPickerViewModel> teamPickerViewModelFactory
        ) : base(
            logger: logger,
            formFieldValueSetterResolver: formFieldValueSetterResolver
        )
        {
            schedulerProvider.AssertNotNull(nameof(schedulerProvider));
            navigationService.AssertNotNull(nameof(navigationService));
            teamPickerViewModelFactory.AssertNotNull(nameof(teamPickerViewModelFactory));

            _navigationService = navigationService;
            _teamPickerViewModelFactory = teamPickerViewModelFactory;
        }


        #endregion


        #region Public Methods


        public override async Task<bool> PickAndSetAsync(FormFieldWrapper currentFieldWrapper, System.Collections.Generic.IEnumerable<FormFieldWrapper> allFieldWrappers)
        {
            // Only team-list fields are accepted; any other content type throws instead of
            // writing an unsuitable value.
            if (currentFieldWrapper.FormFieldTemplate.ContentType != FormFieldTemplateContentType.TeamList)
            {
                throw new System.Exception(
                    "Wrong form field content type."
                );
            }
            // The combined flags allow selection by team, by team profile or by user in the same
            // picker.
            var viewModel = _teamPickerViewModelFactory(TeamPickerViewModel.TeamPickerOptions.From(
                selectionMode: TeamPickerViewModel.SelectionMode.ByTeam |
                               TeamPickerViewModel.SelectionMode.ByTeamProfile |
                               TeamPickerViewModel.SelectionMode.ByUser
                ));
            {
                // Subscribing before the modal is presented ensures an action emitted while it is
                // on screen is caught; only the first action is taken.
                var awaiter = viewModel.ActionObservable.FirstAsync().ToTask();
                await _navigationService.PresentModalAsync(viewModel);
                var result = await awaiter;
                // Waits until IsShown turns false so the field changes only once the modal is
                // gone; FirstOrDefaultAsync also returns if the observable completes first.
                await viewModel.WhenAnyValue(x => x.IsShown).Where(x => !x).FirstOrDefaultAsync();
                if (result.Action == DataInputResultAction.Cancel)
                {
                    return false;
                }
                // Resolved only for non-cancel results, typed to a nullable team.
                var fieldValueSetter = FormFieldValueSetterResolver
                    .GetFormFieldValueSetter<ITeam?>(currentFieldWrapper.FormFieldTemplate);
                // Set writes result.Value.Option as the team; any other non-cancel action clears
                // the field.
                return result.Action == DataInputResultAction.Set
                    ? (await fieldValueSetter.SetFieldValueAsync(
                        form: currentFieldWrapper.Form,
                        formField: currentFieldWrapper,
                        allFormFields: allFieldWrappers,
                        value: result.Value.Option,
                        dataInputInfo: DataInputInfo.Manual
                       ))
                    : (await fieldValueSetter.ClearFieldValueAsync(
                        form: currentFieldWrapper.Form,
                        formField: currentFieldWrapper,
                        allFormFields: allFieldWrappers,
                        dataInputInfo: DataInputInfo.Manual
                       ));
            }
        }


        #endregion
    }
}
