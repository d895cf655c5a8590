/*
 * Builds one StepWithExtra progress-bar step for each ProjectSynchronizationStepViewModel in the
 * bound sequence. Each step gets new ContentView hosts from the two templates and keeps its view
 * model in Extra. Its progress value, status and indeterminate flag are bound with that view model
 * as the source, so later changes to the view model reach the step. Any other value, including
 * null, yields null. ConvertBack always throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Presentation.ViewModel.Project;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Converters;
using Xamarin.CommunityToolkit.Extensions.Internals;
using Xamarin.Forms;

namespace TalreRen.Forms.Converters {

	public class ProjectSynchronizationStepViewModelsToProgressBarStepsConverter : ValueConverterExtension, IValueConverter {

		/// <summary>
		/// Set both templates before a binding converts. Each step reads the template values
		/// current when it is built.
		/// </summary>
		public ControlTemplate MarkerControlTemplate { get; set; }

		public ControlTemplate ContentControlTemplate { get; set; }

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			IEnumerable<ProjectSynchronizationStepViewModel> steps = value as IEnumerable<ProjectSynchronizationStepViewModel>;
			if (steps == null) {
				return null;
			}

			// ToList runs the projection right away, so every Convert call creates new step
			// objects and bindings instead of reusing earlier ones.
			return steps.Select(
				s => {
					StepWithExtra step = new StepWithExtra {
						Marker = new ContentView() { ControlTemplate = MarkerControlTemplate },
						Content = new ContentView() { ControlTemplate = ContentControlTemplate },
						Extra = s,
					};
					// source: s ties each binding to this item rather than to the step's
					// BindingContext, and nameof keeps each path matched to the view model
					// property.
					step.SetBinding(
						Step.ProgressValueProperty,
						new Binding(nameof(s.Progress),
						            converter: new NumberDividerConverter { Divider = 100 },
						            source: s
						            )
					);
					step.SetBinding(
						Step.StepStatusProperty,
						new Binding(nameof(s.Status),
						            converter: new ProjectSynchronizationStatusToStepStatusConverter(),
						            source: s
						            )
					);
					step.SetBinding(
						Step.IsIndeterminateProperty,
						new Binding(nameof(s.IsProgessIndeterminate), source: s)
					);

					return step;
				}
			).ToList();
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
	}
}
