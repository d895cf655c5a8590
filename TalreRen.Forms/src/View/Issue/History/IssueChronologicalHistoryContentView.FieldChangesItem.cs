/*
 * Builds, in code, the view for one chronological history entry that records field changes, laid
 * out as a timeline item. A five-row, two-column grid puts an edit icon button in the left column
 * of the first row. The right column holds a title, the creator, the date and a framed list of the
 * field changes, while a vertical line fills the left column below the icon. Every value comes
 * from bindings, so the grid's binding context must supply Status, CreatedBy, Date and
 * FieldChanges. Each field change is drawn with a template chosen by its view model interface.
 */
namespace TalreRen.Forms.View.Issue.History
{
	using System.Collections;
	using Presentation.ViewModel.Issue.History;
	using Toolkit.XF.Core;
	using Toolkit.XF.Resources;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
    using Base;
    using Color = System.Drawing.Color;
    using ValueTask = System.Threading.Tasks.ValueTask;
    using Apply = Toolkit.XF.Behaviors.Apply;
    using FontIcon = Toolkit.XF.Controls.FontIcon;
    using LabelWithIcon = Toolkit.XF.Controls.LabelWithIcon;
    using MaterialFrame = Toolkit.XF.Controls.MaterialFrame;
    using FontIconRegistryExtension = Toolkit.XF.Resources.FontIcon.FontIconRegistryExtension;
    using TranslateExtension = Toolkit.XF.Resources.i18n.TranslateExtension;
    using RecordDateLabel = Forms.Controls.RecordDateLabel;

	public partial class IssueChronologicalHistoryContentView : BaseContentView<IssueChronologicalHistoryViewModel>
	{
        /// <summary>
        /// Returns a new grid, with its own template selector and templates, on each call.
        /// </summary>
        private Grid CreateFieldChangesChronologicalItemView()
        {
            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            // The dynamic resource lookup finds the style by key at runtime and follows later
            // changes to that resource, unlike a one-time assignment.
            grid.SetDynamicResource(VisualElement.StyleProperty, "TimelineItemGridStyle");

            var statusButton = new ImageButton { VerticalOptions = LayoutOptions.Center };
            statusButton.SetDynamicResource(VisualElement.StyleProperty, "TimelineImageButtonStyle");
            // The button background follows the entry's status color, while the glyph painted on
            // it stays white.
            statusButton.SetBinding(VisualElement.BackgroundColorProperty, "Status.Color");
            var editIconSource = new FontImageSource { Color = Xamarin.Forms.Color.White };
            // The markup extension is called from code with a null service provider, doing the job
            // it would do in XAML: it turns the icon name into a registered font icon.
            editIconSource.SetValue(Apply.FontIconProperty, ((IMarkupExtension)new FontIconRegistryExtension { IconName = "Edit" }).ProvideValue(null));
            statusButton.Source = editIconSource;
            Grid.SetRow(statusButton, 0);
            Grid.SetColumn(statusButton, 0);
            grid.Children.Add(statusButton);

            var titleLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontAttributes = FontAttributes.Bold
            };
            // The translate extension gives back a binding rather than a string, hence the cast
            // and SetBinding; every entry built here gets the same title key.
            titleLabel.SetBinding(Label.TextProperty, ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "IssueHistoryChronologicalHistoryFieldChangeStateChangeTitle" }).ProvideValue(null));
            titleLabel.SetDynamicResource(Label.MarginProperty, "MediumMarginLeftRight");
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 1);
            grid.Children.Add(titleLabel);

            var createdByLabel = new LabelWithIcon
            {
                VerticalOptions = LayoutOptions.Center,
                Icon = (FontIcon)((IMarkupExtension)new FontIconRegistryExtension { IconName = "User" }).ProvideValue(null)
            };
            createdByLabel.SetBinding(LabelWithIcon.TextProperty, "CreatedBy");
            Grid.SetRow(createdByLabel, 1);
            Grid.SetColumn(createdByLabel, 1);
            grid.Children.Add(createdByLabel);

            var dateLabel = new RecordDateLabel();
            // All three bindings go through the Date object, so with no Date on the context none
            // of the paths resolve and the label keeps its default values.
            dateLabel.SetBinding(RecordDateLabel.DateProperty, "Date.Date");
            dateLabel.SetBinding(RecordDateLabel.TooltipProperty, "Date.Tooltip");
            dateLabel.SetBinding(RecordDateLabel.IsRecordSynchronizedProperty, "Date.IsSynchronized");
            Grid.SetRow(dateLabel, 2);
            Grid.SetColumn(dateLabel, 1);
            grid.Children.Add(dateLabel);

            var contentFrame = new MaterialFrame();
            contentFrame.SetDynamicResource(VisualElement.StyleProperty, "TimelineItemContentMaterialFrameStyle");

            var fieldChangesLayout = new StackLayout();
            fieldChangesLayout.SetDynamicResource(VisualElement.StyleProperty, "FieldChangeStackLayoutStyle");
            // The bindable layout adds one child per item in FieldChanges, and the selector set
            // below chooses each child's template.
            fieldChangesLayout.SetBinding(BindableLayout.ItemsSourceProperty, "FieldChanges");

            // Each interface is paired with a template; the resource entry wraps a view factory
            // method in a DataTemplate instead of calling a template builder.
            var fieldChangeTemplateSelector = new TypedDataTemplateSelector { ItemInterfacedBasedSelection = true };
            fieldChangeTemplateSelector.TypedDataTemplates.Add(new DictionaryEntry(typeof(ITextValueFieldChangeViewModel), CreateTextValueFieldChangeTemplate()));
            fieldChangeTemplateSelector.TypedDataTemplates.Add(new DictionaryEntry(typeof(ICheckboxValueFieldChangeViewModel), CreateCheckboxValueFieldChangeTemplate()));
            fieldChangeTemplateSelector.TypedDataTemplates.Add(new DictionaryEntry(typeof(IPassFailNaValueFieldChangeViewModel), CreatePassFailNaValueFieldChangeTemplate()));
            fieldChangeTemplateSelector.TypedDataTemplates.Add(new DictionaryEntry(typeof(IResourceValueFieldChangeViewModel), new DataTemplate(CreateResourceValueFieldChangeView)));
            BindableLayout.SetItemTemplateSelector(fieldChangesLayout, fieldChangeTemplateSelector);

            contentFrame.Content = fieldChangesLayout;
            Grid.SetRow(contentFrame, 3);
            Grid.SetColumn(contentFrame, 1);
            grid.Children.Add(contentFrame);

            var timelineLine = new BoxView();
            Grid.SetRow(timelineLine, 1);
            // Starting at row 1 and spanning four rows covers rows 1 through 4, so the line begins
            // under the status button and runs beside the creator, the date, the content frame and
            // the empty fifth row.
            Grid.SetRowSpan(timelineLine, 4);
            Grid.SetColumn(timelineLine, 0);
            timelineLine.SetDynamicResource(VisualElement.StyleProperty, "TimelineBoxViewStyle");
            grid.Children.Add(timelineLine);

            return grid;
        }
	}
}
