/*
 * Builds the issue edit page and chooses, per field view model type, the template that renders
 * each issue field in the page's field layout. The constructor loads the XAML and then installs
 * the selector, which gathers templates from the other parts of this class, from page resources
 * and from a signature template object. Three field types map to a nested selector that picks
 * single-line or multi-line by the field's IsMultiLine flag. InitUi adds the one reactive rule the
 * page keeps: after loading ends with FocusOnStatusChange on, it scrolls to the footer buttons
 * once the field list has settled.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData.Binding;
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.AddEdit.Field;
using ReactiveUI;
using ReactiveUI.XamForms;
using TalreRen.Toolkit.XF.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Grid = Xamarin.Forms.Grid;

namespace TalreRen.Forms.View.Issue.AddEdit {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IssueEditContentPage {
        public IssueEditContentPage() {
            InitializeComponent();
            // The selector must be set after InitializeComponent, because FieldsLayout and the
            // page resources read while building the selector only exist once the XAML has loaded.
            BindableLayout.SetItemTemplateSelector(FieldsLayout, CreateFieldTemplateSelector());
        }

        /// <summary>
        /// Each issue field gets the template of its view model type; the list, text and read-only
        /// text fields choose between their single-line and multi-line forms.
        /// </summary>
        private DataTemplateSelector CreateFieldTemplateSelector() {
            var selector = new TypedDataTemplateSelector();
            // Each entry pairs a view model type as the key with its template as the value; every
            // template is created once here and reused for all items of that type.
            void Add(Type fieldType, DataTemplate template) => selector.TypedDataTemplates.Add(new DictionaryEntry(fieldType, template));

            Add(typeof(IssueEditCheckboxFieldViewModel), CreateCheckboxFieldTemplate());
            Add(typeof(IssueEditCreatedByTeamFieldViewModel), CreateCreatedByTeamFieldTemplate());
            Add(typeof(IssueEditCreatedByUserFieldViewModel), CreateCreatedByUserFieldTemplate());
            // Passing the loader method as the factory makes the created-date and date templates
            // build a new view each time an item is realised.
            Add(typeof(IssueEditCreatedDateFieldViewModel), new DataTemplate(LoadCreatedDateFieldTemplate));
            Add(typeof(IssueEditDateFieldViewModel), new DataTemplate(LoadDateFieldTemplate));
            Add(typeof(IssueEditDateTimeFieldViewModel), CreateDateTimeFieldTemplate());
            Add(typeof(IssueEditDecimalFieldViewModel), CreateDecimalFieldDataTemplate());
            // The resource indexer throws when the key is absent, so a missing
            // ImageFieldDataTemplate in the XAML makes the page constructor fail; the team list
            // template at the later lookup depends on its key the same way.
            Add(typeof(IssueEditImageFieldViewModel), (DataTemplate)Resources["ImageFieldDataTemplate"]);
            Add(typeof(IssueEditIntegerFieldViewModel), CreateIntegerFieldTemplate());
            Add(typeof(IssueEditLinkFieldViewModel), CreateLinkFieldTemplate());
            // A DataTemplateSelector is itself a DataTemplate, so the nested selector can stand as
            // the value; list items are then routed by IsMultiLine to one of the two list
            // templates.
            Add(typeof(IssueEditListFieldViewModel), new MultiLineTextFieldDataTemplateSelector {
                SingleLineTextFieldDataTemplate = CreateListFieldTemplate(),
                MultiLineTextFieldDataTemplate = CreateMultiLineListFieldTemplate()
            });
            Add(typeof(IssueEditPassFailNaFieldViewModel), CreatePassFailNaFieldTemplate());
            Add(typeof(IssueEditReadOnlyDateFieldViewModel), CreateReadOnlyDateFieldTemplate());
            Add(typeof(IssueEditReadOnlyDateTimeFieldViewModel), CreateReadOnlyDateTimeFieldTemplate());
            Add(typeof(IssueEditReadOnlyDecimalFieldViewModel), CreateReadOnlyDecimalFieldTemplate());
            Add(typeof(IssueEditReadOnlyImageFieldViewModel), CreateReadOnlyImageFieldTemplate());
            Add(typeof(IssueEditReadOnlyIntegerFieldViewModel), CreateReadOnlyIntegerFieldTemplate());
            Add(typeof(IssueEditReadOnlyTextFieldViewModel), new MultiLineTextFieldDataTemplateSelector {
                SingleLineTextFieldDataTemplate = CreateReadOnlySingleLineFieldTemplate(),
                MultiLineTextFieldDataTemplate = CreateReadOnlyMultiLineFieldTemplate()
            });
            // One SignatureFieldDataTemplate instance serves every signature row; parentValues
            // holds the page, so its resource lookup searches this page before the application.
            Add(typeof(IssueEditSignatureFieldViewModel), new DataTemplate(new SignatureFieldDataTemplate { parentValues = new object[] { this } }.LoadDataTemplate));
            Add(typeof(IssueEditTeamListFieldViewModel), (DataTemplate)Resources["IssueEditTeamListFieldTemplate"]);
            Add(typeof(IssueEditTextFieldViewModel), new MultiLineTextFieldDataTemplateSelector {
                SingleLineTextFieldDataTemplate = CreateTextFieldTemplate(),
                MultiLineTextFieldDataTemplate = CreateIssueEditTextFieldDataTemplate()
            });
            Add(typeof(IssueEditTimeFieldViewModel), CreateTimeFieldTemplate());
            Add(typeof(IssueEditUserListFieldViewModel), CreateUserListFieldDataTemplate());
            return selector;
        }

        protected override void InitUi(CompositeDisposable disposables) {
            // The base setup runs first, before the scroll subscription is added to the same
            // disposables.
            base.InitUi(disposables);

            // Switch drops the previous inner stream whenever FocusOnStatusChange changes. When it
            // is false, Never keeps anything from firing, and a load finishing with it true
            // triggers one scroll.
            this.WhenAnyValue(x => x.ViewModel.FocusOnStatusChange)
                .Select(focusOnStatusChange => focusOnStatusChange 
                    ? this.WhenAnyValue(x => x.ViewModel.IsLoading).Where(l => !l).Select(_ => Unit.Default) 
                    : Observable.Never<Unit>())
                .Switch()
                .Subscribe(a => {
                    // Throttle waits until the field list has gone a full second without changes,
                    // so the scroll happens once the layout has settled. Take(1) ends this inner
                    // subscription after that single scroll.
                    ViewModel.IssueFields.ToObservableChangeSet()
                        .Throttle(TimeSpan.FromSeconds(1))
                        .Take(1)
                        .ObserveOn(RxApp.MainThreadScheduler)
                        .Subscribe(_ => {
                            // ScrollToPosition.End brings the bottom of the footer buttons into
                            // view, with animation.
                            ScrollView.ScrollToAsync(FooterButtonsContainer, ScrollToPosition.End, true);
                        });
                })
                .DisposeWith(disposables);
        }
    }
}
