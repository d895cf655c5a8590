// Stands in for ReactiveUI.AndroidX's ReactiveDialogFragment and ReactiveAppCompatActivity: views for ReactiveUI
// (IViewFor, ICanActivate) that are activated on resume and deactivated on pause.
using System;
using System.ComponentModel;
using System.Reactive;
using System.Reactive.Subjects;

namespace ReactiveUI.AndroidX
{
    public partial class ReactiveDialogFragment : global::AndroidX.Fragment.App.DialogFragment, ICanActivate
    {
        private readonly Subject<Unit> _activated = new Subject<Unit>();
        private readonly Subject<Unit> _deactivated = new Subject<Unit>();

        public IObservable<Unit> Activated => _activated;

        public IObservable<Unit> Deactivated => _deactivated;

        public override void OnResume()
        {
            base.OnResume();
            _activated.OnNext(Unit.Default);
        }

        public override void OnPause()
        {
            base.OnPause();
            _deactivated.OnNext(Unit.Default);
        }
    }

    public partial class ReactiveDialogFragment<TViewModel> : ReactiveDialogFragment, IViewFor<TViewModel>, INotifyPropertyChanged
        where TViewModel : class
    {
        private TViewModel _viewModel;

        public event PropertyChangedEventHandler PropertyChanged;

        public TViewModel ViewModel
        {
            get => _viewModel;
            set
            {
                _viewModel = value;
                // Raises on every set, even of the same view model; ReactiveUI's raises only on a
                // change.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ViewModel)));
            }
        }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (TViewModel)value;
        }
    }

    public partial class ReactiveAppCompatActivity : global::AndroidX.AppCompat.App.AppCompatActivity, ICanActivate
    {
        private readonly Subject<Unit> _activated = new Subject<Unit>();
        private readonly Subject<Unit> _deactivated = new Subject<Unit>();

        public IObservable<Unit> Activated => _activated;

        public IObservable<Unit> Deactivated => _deactivated;

        protected override void OnResume()
        {
            base.OnResume();
            _activated.OnNext(Unit.Default);
        }

        protected override void OnPause()
        {
            base.OnPause();
            _deactivated.OnNext(Unit.Default);
        }
    }
}
