using System.ComponentModel;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
	/// <summary>
	/// Attached to a <see cref="Label"/>. Sets <see cref="Label.LineBreakMode"/> to <see cref="SingleLineBreakMode"/> when <see cref="Label.MaxLines"/> is 1,
	/// otherwise sets it to <see cref="MultiLineBreakMode"/>.
	/// </summary>
	public class LabelMaxLinesToLineBreakModeBehavior : BaseBehavior<Label>
	{
		/// <summary>
		/// Backing <see cref="BindableProperty"/> for <see cref="SingleLineBreakMode"/>.
		/// </summary>
		public static readonly BindableProperty SingleLineBreakModeProperty =
			BindableProperty.Create(
				nameof(SingleLineBreakMode),
				typeof(LineBreakMode),
				typeof(LabelMaxLinesToLineBreakModeBehavior),
				defaultValue: LineBreakMode.TailTruncation);

		/// <summary>
		/// Backing <see cref="BindableProperty"/> for <see cref="MultiLineBreakMode"/>.
		/// </summary>
		public static readonly BindableProperty MultiLineBreakModeProperty =
			BindableProperty.Create(
				nameof(MultiLineBreakMode),
				typeof(LineBreakMode),
				typeof(LabelMaxLinesToLineBreakModeBehavior),
				defaultValue: LineBreakMode.WordWrap);

		/// <summary>
		/// <see cref="LineBreakMode"/> to assign when <see cref="Label.MaxLines"/> is 1.
		/// </summary>
		public LineBreakMode SingleLineBreakMode
		{
			get => (LineBreakMode)GetValue(SingleLineBreakModeProperty);
			set => SetValue(SingleLineBreakModeProperty, value);
		}

		/// <summary>
		/// <see cref="LineBreakMode"/> to assign when <see cref="Label.MaxLines"/> is not 1.
		/// </summary>
		public LineBreakMode MultiLineBreakMode
		{
			get => (LineBreakMode)GetValue(MultiLineBreakModeProperty);
			set => SetValue(MultiLineBreakModeProperty, value);
		}

		/// <inheritdoc />
		protected override void OnAttachedTo(Label view)
		{
			base.OnAttachedTo(view);
			UpdateLineBreakMode();
		}

		/// <inheritdoc />
		protected override void OnViewPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnViewPropertyChanged(sender, e);

			// Only MaxLines changes trigger an update; a LineBreakMode set elsewhere stays until
			// MaxLines next changes.
			if (e.PropertyName == Label.MaxLinesProperty.PropertyName)
			{
				UpdateLineBreakMode();
			}
		}

		void UpdateLineBreakMode()
		{
			if (!IsAttached)
			{
				return;
			}

			// Only exactly 1 selects the single-line mode; 0 and the unlimited value -1 both get
			// MultiLineBreakMode. Changing SingleLineBreakMode or MultiLineBreakMode later does
			// not reapply it.
			View.LineBreakMode = View.MaxLines == 1
				? SingleLineBreakMode
				: MultiLineBreakMode;
		}
	}
}
