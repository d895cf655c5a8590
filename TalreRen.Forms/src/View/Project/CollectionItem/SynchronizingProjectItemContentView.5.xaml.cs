/*
 * Builds, in code, a step indicator whose content follows a bound StepStatus value through
 * CommunityToolkit StateLayout custom states. The Grid's CurrentCustomStateKey tracks StepStatus,
 * and the matching StateView's DataTemplate calls one of four factory methods to create that
 * state's content.
 */
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Project.CollectionItem
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SynchronizingProjectItemContentView
    {
        #region Constructors

        public SynchronizingProjectItemContentView() => this.InitializeComponent();

        #endregion

        #region Methods

        private Grid CreateSynchronizationStepView()
        {
            var stepView = new Grid();
            stepView.SetBinding(BindingContextProperty, new Binding("BindingContext", source: RelativeBindingSource.Self));
            stepView.VerticalOptions = LayoutOptions.End;
            // Fixing the state to Custom lets the bound StepStatus string pick a StateView by its
            // CustomStateKey.
            stepView.SetValue(StateLayout.CurrentStateProperty, LayoutState.Custom);
            stepView.SetBinding(StateLayout.CurrentCustomStateKeyProperty, "StepStatus");

            var stateViews = StateLayout.GetStateViews(stepView);
            stateViews.Add(CreateStateView("NotStarted", this.CreateNotStartedStepContent));
            stateViews.Add(CreateStateView("InProgress", this.CreateSynchronizingStepContent));
            stateViews.Add(CreateStateView("Completed", this.CreateCompletedStepContent));
            stateViews.Add(CreateStateView("Failed", this.CreateFailedStepContent));

            return stepView;
        }

        /// <summary>
        /// The factory goes into a DataTemplate, so loadTemplate runs when the template is
        /// instantiated, not here.
        /// </summary>
        private static StateView CreateStateView(string customStateKey, Func<object> loadTemplate) =>
            new StateView
            {
                StateKey = LayoutState.Custom,
                CustomStateKey = customStateKey,
                Template = new DataTemplate(loadTemplate)
            };

        private object CreateNotStartedStepContent()
        {
            var titleLabel = new Label();
            // Rebinding the context to the inherited context's Extra makes the Title binding below
            // read Extra.Title.
            titleLabel.SetBinding(BindingContextProperty, new Binding("BindingContext.Extra", source: RelativeBindingSource.Self));
            titleLabel.VerticalOptions = LayoutOptions.End;
            titleLabel.SetBinding(Label.TextProperty, "Title");
            return titleLabel;
        }

        #endregion
    }
}
