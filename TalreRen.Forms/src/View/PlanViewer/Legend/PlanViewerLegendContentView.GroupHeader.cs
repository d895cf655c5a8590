/*
 * Builds the header template for the legend's grouped list, where each header label shows its
 * group's Key. The label's style is looked up by key up the element tree and then in the
 * application resources.
 */
namespace TalreRen.Forms.View.PlanViewer.Legend;
using Xamarin.Forms;

public partial class PlanViewerLegendContentView : 
    global::TalreRen.Forms.View.Base.BaseContentView<global::Presentation.ViewModel.PlanViewer.Legend.PlanViewerLegendViewModel>
{
    private DataTemplate CreateLegendGroupHeaderTemplate()
    {
        return new DataTemplate(() =>
        {
            var headerLabel = new Label();
            // The lookup runs each time a header cell is created. A missing key or a value that is
            // not a Style leaves Style null.
            headerLabel.Style = FindStaticResource("ListViewHeaderLabelStyle") as Style;
            headerLabel.SetBinding(Label.TextProperty, "Key");

            var headerCell = new ViewCell();
            headerCell.View = headerLabel;
            return headerCell;
        });
    }

    private object FindStaticResource(string key)
    {
        Element element = this;
        // The nearest ancestor wins, so a key defined closer to this view shadows the same key
        // defined further up.
        while (element != null)
        {
            if (element is VisualElement visualElement
                && visualElement.Resources != null
                && visualElement.Resources.TryGetValue(key, out object value))
            {
                return value;
            }

            element = element.Parent;
        }

        // Application resources are checked only after the parent chain runs out. This step is
        // skipped when there is no current application.
        var applicationResources = Application.Current?.Resources;
        if (applicationResources != null && applicationResources.TryGetValue(key, out object applicationValue))
        {
            return applicationValue;
        }

        return null;
    }
}
