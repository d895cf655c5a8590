/*
 * Lets the user choose the system, light or dark application style from a modal picker, then
 * applies the choice. PickAndSetUIStyleAsync builds three UIStyleOption entries and creates a
 * picker view model through the injected factory. It presents the picker, waits for the user's
 * first action and for the modal to close, and only then writes the chosen style to the style
 * manager. UIStyleOption pairs each enum value with its display text.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Common.Extension;
using Presentation.Contract.Manager;
using Presentation.Contract.Service.UI;
using Presentation.ViewModel.Picker;
using Presentation.Resources.i18n;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.Service.UI
{
  public class UIStyleService :
    IUIStyleService
  {
    private readonly IUIStyleManager _styleManager;
    private readonly INavigationService _navigationService;
    private readonly Func<ReadOnlyObservableCollection<UIStyleService.UIStyleOption>, PickerViewModel.PickerOptions?, PickerViewModel<UIStyleService.UIStyleOption>> _pickerViewModelFactory;

    public UIStyleService(
      IUIStyleManager styleManager, 
      INavigationService navigationService, 
      Func<ReadOnlyObservableCollection<UIStyleService.UIStyleOption>, PickerViewModel.PickerOptions?, PickerViewModel<UIStyleService.UIStyleOption>> pickerViewModelFactory)
    {
      styleManager.AssertNotNull(nameof(styleManager));
      navigationService.AssertNotNull(nameof(navigationService));
      pickerViewModelFactory.AssertNotNull(nameof(pickerViewModelFactory));
      _styleManager = styleManager;
      _navigationService = navigationService;
      _pickerViewModelFactory = pickerViewModelFactory;
    }

    public async Task PickAndSetUIStyleAsync()
    {

      var options = new[]
      {
        new UIStyleService.UIStyleOption(ApplicationUIStyle.System, Strings.UIStylePickerSystemThemeOptionTitle),
        new UIStyleService.UIStyleOption(ApplicationUIStyle.Light, Strings.UIStylePickerLightThemeOptionTitle),
        new UIStyleService.UIStyleOption(ApplicationUIStyle.Dark, Strings.UIStylePickerDarkThemeOptionTitle)
      };

      var viewModel = _pickerViewModelFactory(new ReadOnlyObservableCollection<UIStyleOption>(new ObservableCollection<UIStyleOption>(options)), PickerViewModel.PickerOptions.From(Strings.UIStylePickerTitle));

      // The picker view model is disposed when the method returns, on every path, including the
      // early return.
      using var disposable = viewModel;
      // The subscription to the first action is made before the modal is presented, so an action
      // raised during or just after presentation is still caught.
      var actionTask = viewModel.ActionObservable.FirstAsync().ToTask();

      await _navigationService.PresentModalAsync(viewModel);
      var result = await actionTask;

      // Waits until IsShown turns false, so the style only changes after the picker has been
      // dismissed. Any action other than Set, such as a cancel, leaves the current style
      // unchanged.
      await viewModel.WhenAnyValue(x => x.IsShown).Where(x => !x).FirstOrDefaultAsync();
      if (result.Action != DataInputResultAction.Set)
      {
        return;
      }
      
      _styleManager.ApplicationUIStyle = result.Value.Option;
    }

    /// <summary>
    /// Picker entry whose Id is the enum name, for example "Dark" for ApplicationUIStyle.Dark.
    /// Option exposes the enum value only inside this assembly.
    /// </summary>
    public class UIStyleOption : BaseOptionViewModel
    {
      private readonly ApplicationUIStyle _applicationUIStyle;

      public UIStyleOption(ApplicationUIStyle applicationUIStyle, string text)
      {
        _applicationUIStyle = applicationUIStyle;
        Text = text;
      }

      /// <inheritdoc />
      public override string Id => _applicationUIStyle.ToString();

      /// <inheritdoc />
      public override string Text { get; }

      internal ApplicationUIStyle Option => _applicationUIStyle;
    }
  }
}
