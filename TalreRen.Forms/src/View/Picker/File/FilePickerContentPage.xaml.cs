/*
 * Xamarin.Forms page for a file-picker view model that, once it first receives a non-null view
 * model, passes the collection view's current selection to it.
 */
using ReactiveUI.Fody.Helpers;
using Xamarin.Forms.Xaml;
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.Picker.File;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;
using Splat;

namespace TalreRen.Forms.View.Picker.File
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
        public partial class FilePickerContentPage : BaseContentPage<FilePickerViewModel> 
        {
            public FilePickerContentPage()
            {
                // Builds the XAML tree, which creates OptionCollectionView before InitUi reads its
                // selection.
                InitializeComponent();
            }

            protected override void InitUi(CompositeDisposable disposables)
            {
                base.InitUi(disposables);
                
                // Take(1) means only the first non-null view model gets the selection, and later
                // reassignments are ignored.
                this.WhenAnyValue(x => x.ViewModel)
                    .WhereNotNull()
                    .Take(1)
                    .Subscribe(vm =>
                    {
                        // Sends the selection as it stands at this moment, not later changes; Cast
                        // throws on enumeration if any item isn't IFileOptionViewModel.
                        vm.SelectValue(
                            OptionCollectionView.SelectedItems.Cast<IFileOptionViewModel>()
                        );
                    })
                    .DisposeWith(disposables);
            }
        }
}
