using System.Collections;
using System.Collections.Generic;
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Controls.Field;
using TalreRen.Toolkit.XF.Core;
using TalreRen.Toolkit.XF.Effects;
using TalreRen.Toolkit.XF.Resources.FontIcon;
using TalreRen.Toolkit.XF.Resources.i18n;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill {
    public partial class IssueAutoFillEditorContentPage : TalreRen.Forms.View.Base.BaseContentPage<Presentation.ViewModel.Issue.AddEdit.AutoFill.IssueAutoFillEditorViewModel> {
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            var resources = new ResourceDictionary();
            Resources = resources;

            var visibleIcon = new FontImageSource();
            visibleIcon.SetValue(Apply.StyleProperty, FindStaticResource("NavigationBarFontImageSourceStyle"));
            visibleIcon.SetValue(Apply.FontIconProperty, ((IMarkupExtension)new FontIconRegistryExtension { IconName = "Visible" }).ProvideValue(null));
            resources.Add("VisibleIcon", visibleIcon);

            var invisibleIcon = new FontImageSource();
            invisibleIcon.SetValue(Apply.StyleProperty, FindStaticResource("NavigationBarFontImageSourceStyle"));
            invisibleIcon.SetValue(Apply.FontIconProperty, ((IMarkupExtension)new FontIconRegistryExtension { IconName = "Invisible" }).ProvideValue(null));
            resources.Add("InvisibleIcon", invisibleIcon);

            resources.Add("VisibilityIconConverter", new BoolToObjectConverter {
                TrueObject = FindStaticResource("InvisibleIcon"),
                FalseObject = FindStaticResource("VisibleIcon")
            });
            resources.Add("IsMandatoryConverter", new BoolToObjectConverter {
                TrueObject = "*",
                FalseObject = ""
            });

            void AddResourceTemplate(string key, System.Func<object[], System.Func<object>> createLoader) {
                var template = new DataTemplate();
                ((IDataTemplate)template).LoadTemplate = createLoader(new object[] { template, resources, this });
                resources.Add(key, template);
            }

            AddResourceTemplate("SingleLineListFieldDataTemplate", parents => new SingleLineListFieldTemplate { parentValues = parents, root = this }.LoadDataTemplate);
            AddResourceTemplate("MultiLineListFieldDataTemplate", parents => LoadDataTemplate);
            AddResourceTemplate("SingleLineReadOnlyTextFieldDataTemplate", parents => CreateReadOnlyTextFieldTemplate().CreateContent);
            AddResourceTemplate("MultiLineReadOnlyTextFieldDataTemplate", parents => CreateMultiLineReadOnlyTextFieldTemplate().CreateContent);
            AddResourceTemplate("SingleLineTextFieldDataTemplate", parents => CreateSingleLineFieldView<IssueAutoFillTextFieldViewModel>);
            AddResourceTemplate("MultiLineTextFieldDataTemplate", parents => CreateTextFieldTemplate().CreateContent);

            SetValue(SafeAreaInsetEffect.InsetsProperty, SafeAreaInsets.Left | SafeAreaInsets.Right | SafeAreaInsets.Bottom);
            SetValue(KeyboardResizingEffect.KeyboardResizingEffectProperty, true);
            this.SetBinding(BackButtonCommandProperty, "CancelCommand");

            var loadingBehavior = new ContentPageLoadingBehavior();
            loadingBehavior.SetBinding(BaseContentElementLoadingBehavior<ContentPage>.IsLoadingProperty, "IsLoading");
            loadingBehavior.LoadingViewDataTemplate = (DataTemplate)FindStaticResource("ContentPageLoadingViewDataTemplate");
            Behaviors.Add(loadingBehavior);

            var toolbar = new NavigationPageToolbar();
            toolbar.SetBinding(NavigationPageToolbar.TitleProperty, "Title");
            var backButton = new ImageButton {
                Style = (Style)FindStaticResource("NavigationPageToolbarBackButtonImageButtonStyle")
            };
            backButton.SetBinding(ImageButton.CommandProperty, "CancelCommand");
            toolbar.LeftToolbarViews.Add(backButton);
            NavigationPage.SetTitleView(this, toolbar);

            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var scrollView = new Xamarin.Forms.ScrollView {
                VerticalScrollBarVisibility = ScrollBarVisibility.Always
            };
            Grid.SetRow(scrollView, 0);
            Grid.SetColumn(scrollView, 0);
            Grid.SetColumnSpan(scrollView, 2);

            var fieldsLayout = new StackLayout {
                Margin = (Thickness)FindStaticResource("ContentPageMargin")
            };
            fieldsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "Fields");

            var fieldSelector = new TypedDataTemplateSelector();

            void AddTypedTemplate(System.Type fieldType, System.Func<object[], System.Func<object>> createLoader) {
                var template = new DataTemplate();
                var entry = new DictionaryEntry { Key = fieldType };
                ((IDataTemplate)template).LoadTemplate = createLoader(new object[] { template, entry, fieldSelector, fieldsLayout, scrollView, grid, this });
                entry.Value = template;
                fieldSelector.TypedDataTemplates.Add(entry);
            }

            void AddMultiLineTemplate(System.Type fieldType, string singleLineKey, string multiLineKey) {
                var entry = new DictionaryEntry { Key = fieldType };
                var selector = new MultiLineTextFieldDataTemplateSelector {
                    SingleLineTextFieldDataTemplate = (DataTemplate)FindStaticResource(singleLineKey),
                    MultiLineTextFieldDataTemplate = (DataTemplate)FindStaticResource(multiLineKey)
                };
                entry.Value = selector;
                fieldSelector.TypedDataTemplates.Add(entry);
            }

            AddTypedTemplate(typeof(IssueAutoFillCheckboxFieldViewModel), parents => CreateCheckboxFieldTemplate().CreateContent);
            AddTypedTemplate(typeof(IssueAutoFillCreatedDateFieldViewModel), parents => CreateCreatedDateFieldTemplate().CreateContent);
            AddTypedTemplate(typeof(IssueAutoFillCreatedByTeamFieldViewModel), parents => LoadCreatedByTeamFieldTemplate);
            AddTypedTemplate(typeof(IssueAutoFillCreatedByUserFieldViewModel), parents => CreateCreatedByUserFieldTemplate().CreateContent);
            AddTypedTemplate(typeof(IssueAutoFillDateFieldViewModel), parents => CreateDateFieldDataTemplate().CreateContent);
            AddTypedTemplate(typeof(IssueAutoFillDateTimeFieldViewModel), parents => CreateDateTimeFieldTemplate().CreateContent);
            AddTypedTemplate(typeof(IssueAutoFillDecimalFieldViewModel), parents => new DecimalFieldTemplate().LoadDataTemplate);
            AddTypedTemplate(typeof(IssueAutoFillImageFieldViewModel), parents => new ImageFieldEditorTemplate().LoadDataTemplate);
            AddTypedTemplate(typeof(IssueAutoFillIntegerFieldViewModel), parents => CreateIntegerFieldTemplate().CreateContent);
            AddTypedTemplate(typeof(IssueAutoFillLinkFieldViewModel), parents => CreateLinkFieldDataTemplate().CreateContent);
            AddMultiLineTemplate(typeof(IssueAutoFillListFieldViewModel), "SingleLineListFieldDataTemplate", "MultiLineListFieldDataTemplate");
            AddTypedTemplate(typeof(IssueAutoFillPassFailNaFieldViewModel), parents => new PassFailNaFieldTemplate().LoadDataTemplate);
            AddTypedTemplate(typeof(IssueAutoFillReadOnlyDateFieldViewModel), parents => CreateReadOnlyDateFieldTemplate().CreateContent);
            AddTypedTemplate(typeof(IssueAutoFillReadOnlyDateTimeFieldViewModel), parents => CreateReadOnlyDateTimeFieldView);
            AddTypedTemplate(typeof(IssueAutoFillReadOnlyDecimalFieldViewModel), parents => CreateReadOnlyDecimalFieldTemplate().CreateContent);
            AddTypedTemplate(typeof(IssueAutoFillReadOnlyImageFieldViewModel), parents => new ReadOnlyImageFieldTemplate().LoadDataTemplate);
            AddTypedTemplate(typeof(IssueAutoFillReadOnlyIntegerFieldViewModel), parents => CreateReadOnlyIntegerFieldTemplate().CreateContent);
            AddTypedTemplate(typeof(IssueAutoFillReadOnlyTimeFieldViewModel), parents => CreateReadOnlyTimeFieldTemplate().CreateContent);
            AddMultiLineTemplate(typeof(IssueAutoFillReadOnlyTextFieldViewModel), "SingleLineReadOnlyTextFieldDataTemplate", "MultiLineReadOnlyTextFieldDataTemplate");
            AddTypedTemplate(typeof(IssueAutoFillSignatureFieldViewModel), parents => CreateSignatureFieldTemplate().CreateContent);
            AddTypedTemplate(typeof(IssueAutoFillTeamListFieldViewModel), parents => new TeamListFieldTemplate { parentValues = parents, root = this }.LoadDataTemplate);
            AddMultiLineTemplate(typeof(IssueAutoFillTextFieldViewModel), "SingleLineTextFieldDataTemplate", "MultiLineTextFieldDataTemplate");
            AddTypedTemplate(typeof(IssueAutoFillTimeFieldViewModel), parents => new TimeFieldTemplate().LoadDataTemplate);
            AddTypedTemplate(typeof(IssueAutoFillUserListFieldViewModel), parents => CreateUserListFieldTemplate().CreateContent);

            BindableLayout.SetItemTemplateSelector(fieldsLayout, fieldSelector);
            scrollView.Content = fieldsLayout;
            grid.Children.Add(scrollView);

            var floatingActionButton = new ImageButton {
                Style = (Style)FindStaticResource("SmallFloatingActionImageButtonStyle"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(floatingActionButton, 1);
            Grid.SetColumn(floatingActionButton, 0);
            floatingActionButton.SetBinding(ImageButton.CommandProperty, "SetIsAllFieldsShownCommand");
            floatingActionButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("AllFieldsShown", converter: new InvertedBoolConverter()));
            floatingActionButton.SetBinding(ImageButton.SourceProperty, new Binding("AllFieldsShown", converter: (IValueConverter)FindStaticResource("VisibilityIconConverter")));
            grid.Children.Add(floatingActionButton);

            BindingBase TranslateBinding(string text) =>
                ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = text }).ProvideValue(null);

            var footerButtonsContainer = new StackLayout {
                Style = (Style)FindStaticResource("FooterButtonStackLayoutStyle"),
                Margin = (Thickness)FindStaticResource("SmallMarginTopBottom")
            };
            Grid.SetRow(footerButtonsContainer, 1);
            Grid.SetColumn(footerButtonsContainer, 1);

            var cancelButton = new Button {
                Style = (Style)FindStaticResource("OutlinedButtonStyle")
            };
            cancelButton.SetBinding(Button.TextProperty, TranslateBinding("ButtonCancelTitle"));
            cancelButton.SetBinding(Button.CommandProperty, "CancelCommand");
            footerButtonsContainer.Children.Add(cancelButton);

            var saveButton = new Button {
                Style = (Style)FindStaticResource("ContainedButtonStyle")
            };
            saveButton.SetBinding(Button.TextProperty, TranslateBinding("ButtonSaveTitle"));
            saveButton.SetBinding(Button.CommandProperty, "SaveCommand");
            footerButtonsContainer.Children.Add(saveButton);

            grid.Children.Add(footerButtonsContainer);

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("ScrollView", scrollView);
            if (scrollView.StyleId == null) {
                scrollView.StyleId = "ScrollView";
            }
            nameScope.RegisterName("FloatingActionButton", floatingActionButton);
            if (floatingActionButton.StyleId == null) {
                floatingActionButton.StyleId = "FloatingActionButton";
            }
            nameScope.RegisterName("FooterButtonsContainer", footerButtonsContainer);
            if (footerButtonsContainer.StyleId == null) {
                footerButtonsContainer.StyleId = "FooterButtonsContainer";
            }
            this.ScrollView = scrollView;
            this.FloatingActionButton = floatingActionButton;
            this.FooterButtonsContainer = footerButtonsContainer;

            Content = grid;
        }

        /// <summary>
        /// The single-line form of a list or text field: the field editor inside the auto-fill wrapper, which
        /// switches between the original and the auto-filled value.
        /// </summary>
        private object CreateSingleLineFieldView<TField>() where TField : class {
            var wrapper = new AutoFillFieldEditorWrapperContentView();
            wrapper.SetBinding(AutoFillBehaviorKeepOriginalValueBehavior.AutoFillBehaviorProperty, "Behavior");
            wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.SwitchValueCommandProperty, new Binding("Behavior", converter: new AutoFillBehaviorSwitchValueCommandConverter()));
            wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty, new Binding("Behavior", converter: new AutoFillBehaviorCheckFieldEditabilityCommandConverter()));
            wrapper.SetBinding(IsEnabledProperty, "IsEditable");

            var fieldEditor = new SingleLineTextBasedFieldEditorContentView { IsReadOnly = true };
            fieldEditor.SetBinding(BindingContextProperty, new Binding("BindingContext", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, "Value");
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, "FieldLabel");
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, "IsMandatory");
            wrapper.FieldContentView = fieldEditor;

            return new BaseContentView<TField> { Content = wrapper };
        }

        /// <summary>
        /// A read-only date-time field: its preformatted value in a read-only editor inside the auto-fill wrapper,
        /// which keeps the original value.
        /// </summary>
        private object CreateReadOnlyDateTimeFieldView() {
            var wrapper = new AutoFillFieldEditorWrapperContentView { IsReadOnly = true, KeepOriginalValue = true };
            wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty, new Binding("Behavior", converter: new AutoFillBehaviorCheckFieldEditabilityCommandConverter()));

            var fieldEditor = new SingleLineTextBasedFieldEditorContentView { IsReadOnly = true };
            fieldEditor.SetBinding(BindingContextProperty, new Binding("BindingContext", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, "Value");
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, "FieldLabel");
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, "IsMandatory");
            wrapper.FieldContentView = fieldEditor;

            return new BaseContentView<IssueAutoFillReadOnlyDateTimeFieldViewModel> { Content = wrapper };
        }

        private sealed partial class SingleLineListFieldTemplate {
            internal object LoadDataTemplate() => root.CreateSingleLineFieldView<IssueAutoFillListFieldViewModel>();
        }

        private object FindStaticResource(string key) {
            if (Resources != null && Resources.TryGetValue(key, out var value)) {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value)) {
                return value;
            }
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
