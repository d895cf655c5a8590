/*
 * Hosts two caller-supplied views in a popup page and republishes the base page's appearing-end
 * and disappearing-begin animation hooks as public events. CloseCommand pops the top popup through
 * PopupNavigation.
 */
using System;
using System.Windows.Input;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.Controls.InputViewDropdown
{
    public partial class InputViewDropdownPopupPage : BasePopupPage, IInputViewDropdownPopup
    {
        public InputViewDropdownPopupPage()
        {
            // Assigned before InitializeComponent so the command already exists while the markup
            // loads.
            CloseCommand = new Command(Close);

            InitializeComponent();
        }
        
        public event EventHandler AppearingAnimationEnded;
        public event EventHandler DisappearingAnimationBegined;
        public ICommand CloseCommand { get; }

        protected override void OnAppearingAnimationEnd()
        {
            base.OnAppearingAnimationEnd();

            AppearingAnimationEnded?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnDisappearingAnimationBegin()
        {
            base.OnDisappearingAnimationBegin();

            DisappearingAnimationBegined?.Invoke(this, EventArgs.Empty);
        }
        
        /// <summary>
        /// The containers come from InitializeComponent, so call this after construction; each call
        /// replaces their previous content.
        /// </summary>
        public void SetViews(Xamarin.Forms.View inputView, Xamarin.Forms.View dropdownView)
        {
            InputViewContainerView.Content = inputView;
            DropdownContainerView.Content = dropdownView;
        }

        private void Close()
        {
            // The task is not awaited, so Close returns before the animated pop finishes.
            PopupNavigation.PopAsync(true);
        }
    }
}
