#pragma warning disable CS1591

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill {
    using Splat;
    using System.Reactive.Linq;
    using Xamarin.CommunityToolkit.Helpers;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class IssueAutoFillEditorContentPage : TalreRen.Forms.View.Base.BaseContentPage<Presentation.ViewModel.Issue.AddEdit.AutoFill.IssueAutoFillEditorViewModel> {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.ScrollView ScrollView;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.ImageButton FloatingActionButton;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.StackLayout FooterButtonsContainer;
        
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml<IssueAutoFillEditorContentPage>(this, typeof(IssueAutoFillEditorContentPage));
            this.ScrollView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ScrollView>(this, "ScrollView");
            this.FloatingActionButton = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ImageButton>(this, "FloatingActionButton");
            this.FooterButtonsContainer = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "FooterButtonsContainer");
        }
        
        private static (global::ReactiveUI.ReactiveCommand<global::System.Reactive.Unit, global::System.Reactive.Unit>, bool) eet(global::Presentation.ViewModel.Issue.AddEdit.AutoFill.IssueAutoFillEditorViewModel _) {
            var _output = default((global::ReactiveUI.ReactiveCommand<global::System.Reactive.Unit, global::System.Reactive.Unit>, bool));
            var _value = _;
            if ((!object.ReferenceEquals(_, null))) {
                _output = (_value.CancelCommand, true);
            }
            return _output;
        }
        
        private static object? eeu(global::Presentation.ViewModel.Issue.AddEdit.AutoFill.IssueAutoFillEditorViewModel _) {
            return _;
        }
        
        private static (bool, bool) eev(global::Presentation.ViewModel.Issue.AddEdit.AutoFill.IssueAutoFillEditorViewModel _) {
            var _output = default((bool, bool));
            var _value = _;
            if ((!object.ReferenceEquals(_, null))) {
                _output = (_value.IsLoading, true);
            }
            return _output;
        }
        
        private static object? eex(global::Presentation.ViewModel.Issue.AddEdit.AutoFill.IssueAutoFillEditorViewModel _) {
            return _;
        }
        
        private static (string, bool) eey(global::Presentation.ViewModel.Issue.AddEdit.AutoFill.IssueAutoFillEditorViewModel _) {
            var _output = default((string, bool));
            var _value = _;
            if ((!object.ReferenceEquals(_, null))) {
                _output = (_value.Title, true);
            }
            return _output;
        }
        
        private static object? efa(global::Presentation.ViewModel.Issue.AddEdit.AutoFill.IssueAutoFillEditorViewModel _) {
            return _;
        }
        
        private static (global::ReactiveUI.ReactiveCommand<global::System.Reactive.Unit, global::System.Reactive.Unit>, bool) efb(global::Presentation.ViewModel.Issue.AddEdit.AutoFill.IssueAutoFillEditorViewModel _) {
            var _output = default((global::ReactiveUI.ReactiveCommand<global::System.Reactive.Unit, global::System.Reactive.Unit>, bool));
            var _value = _;
            if ((!object.ReferenceEquals(_, null))) {
                _output = (_value.CancelCommand, true);
            }
            return _output;
        }
        
        private static object? efc(global::Presentation.ViewModel.Issue.AddEdit.AutoFill.IssueAutoFillEditorViewModel _) {
            return _;
        }
        
        private static (global::System.Collections.ObjectModel.ReadOnlyObservableCollection<global::Presentation.ViewModel.Issue.AddEdit.AutoFill.Field.BaseIssueAutoFillFieldViewModel>, bool) efd(global::Presentation.ViewModel.Issue.AddEdit.AutoFill.IssueAutoFillEditorViewModel _) {
            var _output = default((global::System.Collections.ObjectModel.ReadOnlyObservableCollection<global::Presentation.ViewModel.Issue.AddEdit.AutoFill.Field.BaseIssueAutoFillFieldViewModel>, bool));
            var _value = _;
            if ((!object.ReferenceEquals(_, null))) {
                _output = (_value.Fields, true);
            }
            return _output;
        }
        
        private static object? efe(global::Presentation.ViewModel.Issue.AddEdit.AutoFill.IssueAutoFillEditorViewModel _) {
            return _;
        }
        
        private static (global::ReactiveUI.ReactiveCommand<bool, global::System.Reactive.Unit>, bool) eff(global::Presentation.ViewModel.Issue.AddEdit.AutoFill.IssueAutoFillEditorViewModel _) {
            var _output = default((global::ReactiveUI.ReactiveCommand<bool, global::System.Reactive.Unit>, bool));
            var _value = _;
            if ((!object.ReferenceEquals(_, null))) {
                _output = (_value.SetIsAllFieldsShownCommand, true);
            }
            return _output;
        }
        
        private static object? efg(global::Presentation.ViewModel.Issue.AddEdit.AutoFill.IssueAutoFillEditorViewModel _) {
            return _;
        }
        
        private static (bool, bool) efh(global::Presentation.ViewModel.Issue.AddEdit.AutoFill.IssueAutoFillEditorViewModel _) {
            var _output = default((bool, bool));
            var _value = _;
            if ((!object.ReferenceEquals(_, null))) {
                _output = (_value.AllFieldsShown, true);
            }
            return _output;
        }
        
        private static object? efj(global::Presentation.ViewModel.Issue.AddEdit.AutoFill.IssueAutoFillEditorViewModel _) {
            return _;
        }
        
        private static (bool, bool) efk(global::Presentation.ViewModel.Issue.AddEdit.AutoFill.IssueAutoFillEditorViewModel _) {
            var _output = default((bool, bool));
            var _value = _;
            if ((!object.ReferenceEquals(_, null))) {
                _output = (_value.AllFieldsShown, true);
            }
            return _output;
        }
        
        private static object? efm(global::Presentation.ViewModel.Issue.AddEdit.AutoFill.IssueAutoFillEditorViewModel _) {
            return _;
        }
        
        private static (global::ReactiveUI.ReactiveCommand<global::System.Reactive.Unit, global::System.Reactive.Unit>, bool) efn(global::Presentation.ViewModel.Issue.AddEdit.AutoFill.IssueAutoFillEditorViewModel _) {
            var _output = default((global::ReactiveUI.ReactiveCommand<global::System.Reactive.Unit, global::System.Reactive.Unit>, bool));
            var _value = _;
            if ((!object.ReferenceEquals(_, null))) {
                _output = (_value.CancelCommand, true);
            }
            return _output;
        }
        
        private static object? efo(global::Presentation.ViewModel.Issue.AddEdit.AutoFill.IssueAutoFillEditorViewModel _) {
            return _;
        }
        
        private static (global::ReactiveUI.ReactiveCommand<global::System.Reactive.Unit, global::System.Reactive.Unit>, bool) efp(global::Presentation.ViewModel.Issue.AddEdit.AutoFill.IssueAutoFillEditorViewModel _) {
            var _output = default((global::ReactiveUI.ReactiveCommand<global::System.Reactive.Unit, global::System.Reactive.Unit>, bool));
            var _value = _;
            if ((!object.ReferenceEquals(_, null))) {
                _output = (_value.SaveCommand, true);
            }
            return _output;
        }
        
        private static object? efq(global::Presentation.ViewModel.Issue.AddEdit.AutoFill.IssueAutoFillEditorViewModel _) {
            return _;
        }
        
        private sealed partial class SingleLineListFieldTemplate {
            internal object[] parentValues;
            internal IssueAutoFillEditorContentPage root;
        }
    }
}
