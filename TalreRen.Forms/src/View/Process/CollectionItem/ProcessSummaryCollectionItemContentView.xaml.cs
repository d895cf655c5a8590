/*
 * Displays one process summary as a collection item, typed to IProcessSummaryViewModel through
 * BaseContentView, and exposes two bindable properties that a parent view can set or bind: a
 * selection command and a card background color.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TalreRen.Forms.View.Base;
using Presentation.ViewModel.Process.Summary;

namespace TalreRen.Forms.View.Process.CollectionItem
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProcessSummaryCollectionItemContentView : BaseContentView<IProcessSummaryViewModel>
	{
		/// <summary>
		/// One-way, so values flow from the parent's binding into this view only; the default is
		/// null until one is bound.
		/// </summary>
		public static readonly BindableProperty ItemSelectedCommandProperty = BindableProperty.Create(nameof(ItemSelectedCommand), typeof(ICommand), typeof(ProcessSummaryCollectionItemContentView), null, BindingMode.OneWay);
		public ICommand ItemSelectedCommand
		{
			get => (ICommand)GetValue(ItemSelectedCommandProperty);
			set => SetValue(ItemSelectedCommandProperty, value);
		}

		public static readonly BindableProperty CardBackgroundColorProperty = BindableProperty.Create(nameof(CardBackgroundColor), typeof(Xamarin.Forms.Color), typeof(ProcessSummaryCollectionItemContentView), null, BindingMode.OneWay);
		public Xamarin.Forms.Color CardBackgroundColor
		{
			get => (Xamarin.Forms.Color)GetValue(CardBackgroundColorProperty);
			set => SetValue(CardBackgroundColorProperty, value);
		}

		public ProcessSummaryCollectionItemContentView()
		{
			// Builds the compiled XAML tree.
			InitializeComponent();
		}
	}
}
