/*
 * Builds in code a styled ContentView wrapping a checkbox bound to IsChecked and FieldLabel, whose
 * border, label text colour and label background switch to highlight resources when IsNewChange is
 * true. Resources are found by walking from this view up through its parents to the application
 * dictionary, and a missing key raises an exception.
 */
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Autofac;
using Common.Contract;
using Common.IoC.Contract;
using Common.Reactive.Contract;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.CommunityToolkit;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.CommunityToolkit.Extensions;
using ApplicationService.Generic;
using ApplicationService.Generic.Contract;
using ApplicationService.Xamarin.Forms.Contract;
using ApplicationService.Xamarin.Forms.Contract.Property;
using DynamicData;
using Presentation.Contract;
using Presentation.Contract.Base;
using Presentation.UI.Generic._Form;
using Presentation.UI.Generic.Contract._Form;
using Presentation.UI.Generic._Navigation;
using Presentation.UI.Generic.Contract._Navigation;
using Presentation.ViewModel.FormViewer.History.Control.Inline;
using ReactiveUI;
using TalreRen.Forms.Extension.Reactive;
using TalreRen.Forms.Extension.ReactiveUI;
using TalreRen.Forms.Service.Xamarin.Forms;
using TalreRen.Forms.Service.Xamarin.Forms.Property;
using TalreRen.Forms.View.Base;
using TalreRen.Forms.Visitor.Xamarin.Forms.Impl;
using TalreRen.Toolkit.XF.View.CAnimation;
using Xamanimation;

namespace TalreRen.Forms.View.FormViewer.History.Control.Inline
{	 	
	using TalreRen.Toolkit.XF;
	using TalreRen.Toolkit.XF.Controls;
	using TalreRen.Toolkit.XF.Core;
	
	public partial class InlineFormHistoryControlContentView : BaseContentView<InlineFormHistoryControlViewModel>, IFormHistoryControlView
	{
		/// <summary>
		/// Builds a fresh view tree on each call. The binding paths are relative, so they resolve
		/// against whatever BindingContext the returned view inherits.
		/// </summary>
		private object LoadDataTemplate()
		{
			var contentView = new ContentView();
			contentView.Style = (Style)FindStaticResource("FieldContentView");

			var cv = new CheckboxView();
			cv.VerticalOptions = LayoutOptions.Center;
			cv.Margin = (Thickness)FindStaticResource("SmallMarginLeftRight");
			cv.SetBinding(CheckboxView.IsCheckedProperty, new Binding("IsChecked"));
			cv.SetBinding(BaseCheckboxView.TextProperty, new Binding("FieldLabel"));
			// When IsNewChange is true the border takes the history highlight colour, and when
			// false the normal checkbox border colour.
			cv.SetBinding(BaseCheckboxView.CheckboxBorderColorProperty, new Binding("IsNewChange", converter: new BoolToObjectConverter
			{
				TrueObject = FindStaticResource("HistoryNewFieldValueTextColor"),
				FalseObject = FindStaticResource("CheckboxBorderColor")
			}));

			// Based on the shared checkbox label style so that only these setters override it. The
			// setter values are Bindings, so text colour and background follow IsNewChange for
			// each bound item.
			var labelStyle = new Style(typeof(Label)) { BasedOn = (Style)FindStaticResource("CheckboxLabelStyle") };
			labelStyle.Setters.Add(new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.Start });
			labelStyle.Setters.Add(new Setter
			{
				Property = Label.TextColorProperty,
				Value = new Binding("IsNewChange", converter: new BoolToObjectConverter
				{
					TrueObject = FindStaticResource("HistoryNewFieldValueTextColor"),
					FalseObject = FindStaticResource("MDOnSurfaceColor")
				})
			});
			labelStyle.Setters.Add(new Setter
			{
				Property = VisualElement.BackgroundColorProperty,
				Value = new Binding("IsNewChange", converter: new BoolToObjectConverter
				{
					TrueObject = FindStaticResource("HistoryNewFieldValueHightlightColor"),
					FalseObject = Color.Transparent
				})
			});
			// The label style is set directly because it is built here rather than taken from a
			// resource.
			cv.SetValue(BaseCheckboxView.LabelStyleProperty, labelStyle);

			contentView.Content = cv;
			return contentView;
		}

		private object FindStaticResource(string key)
		{
			// The nearest resource dictionary wins, so a key defined on this view shadows the same
			// key on a parent or the application. Before the view is attached, Parent is null and
			// only this view's own resources are checked.
			for (Element element = this; element != null; element = element.Parent)
			{
				if (element is VisualElement visualElement && visualElement.Resources != null && visualElement.Resources.TryGetValue(key, out var value))
					return value;
			}

			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
				return applicationValue;

			// A missing key stops LoadDataTemplate instead of yielding a null resource. The casts
			// to Style and Thickness also fail if a key holds another type.
			throw new KeyNotFoundException($"StaticResource not found for key {key}");
		}
	}
}
