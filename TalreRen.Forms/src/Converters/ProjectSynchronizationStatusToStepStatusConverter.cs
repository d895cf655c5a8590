/*
 * Turns a synchronization step status into the toolkit's StepStatus so a step indicator can show
 * sync progress. Conversion runs one way only.
 */
using Presentation.ViewModel.Project;
using System;
using System.Globalization;
using Xamarin.CommunityToolkit.Extensions.Internals;
using Xamarin.Forms;

namespace TalreRen.Forms.Converters {

	/// <summary>
	/// Unlike the banner converters, this one never throws on an unexpected input type; it returns
	/// null instead.
	/// </summary>
	public class ProjectSynchronizationStatusToStepStatusConverter : ValueConverterExtension, IValueConverter {

		/// <summary>
		/// Maps a sync step status to the toolkit's StepStatus. Unknown values become NotChecked,
		/// and a null or other type gives null.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			if (value is SynchronizationStepStatus) {
				SynchronizationStepStatus status = (SynchronizationStepStatus)value;
				switch (status) {
				case SynchronizationStepStatus.NotStarted:
					return TalreRen.Toolkit.XF.Controls.StepStatus.Unchecked;
				case SynchronizationStepStatus.InProgress:
					return TalreRen.Toolkit.XF.Controls.StepStatus.Processing;
				case SynchronizationStepStatus.Completed:
					return TalreRen.Toolkit.XF.Controls.StepStatus.Checked;
				// Failed shares the default branch, so a failed step looks the same as an
				// unrecognised status.
				case SynchronizationStepStatus.Failed:
				default:
					return TalreRen.Toolkit.XF.Controls.StepStatus.NotChecked;
				}
			}
			return null;
		}

		/// <summary>
		/// Throws on any call, so bindings using this converter must not write back to the source.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
	}
}
