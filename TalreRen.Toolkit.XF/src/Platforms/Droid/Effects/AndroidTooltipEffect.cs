/*
 * Shows a Balloon tooltip when the control is clicked, configured from TooltipEffect attached
 * values on the element. The click handler is added on attach and removed on detach, which also
 * dismisses the current balloon. Each tap with non-empty text builds a new balloon and notifies
 * the element's tooltip listener when it is shown and when it is dismissed.
 */
using System;

using Com.Telmelor.Balloon;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using TalreRen.Toolkit.XF.Effects;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Effects
{
	public class AndroidTooltipEffect : PlatformEffect
	{
		/// <summary>
		/// Only the most recently built balloon is kept, and only that one is dismissed on detach.
		/// </summary>
		Balloon _balloon;

		protected override void OnAttached()
		{
			(Control ?? Container).Click += OnTap;
		}

		protected override void OnDetached()
		{
			(Control ?? Container).Click -= OnTap;

			_balloon?.Dismiss();
			_balloon = null;
		}

		void OnTap(object sender, EventArgs e)
		{
			var anchor = Control ?? Container;

			var text = TooltipEffect.GetText(Element);
			if (!string.IsNullOrEmpty(text))
			{
				var position = TooltipEffect.GetPosition(Element);

				var balloonBuilder = new Balloon.Builder(anchor.Context).SetText(text)
				                                                        .SetTextColor(TooltipEffect.GetTextColor(Element).ToAndroid())
				                                                        .SetBackgroundColor(TooltipEffect.GetBackgroundColor(Element).ToAndroid());

				// The arrow faces back toward the anchor, so it is opposite the requested
				// position. Unknown positions use a bottom arrow, which matches the top placement
				// used for them below.
				switch (position)
				{
					case TooltipPosition.Top:
						balloonBuilder.SetArrowOrientation(ArrowOrientation.Bottom);
						break;

					case TooltipPosition.Bottom:
						balloonBuilder.SetArrowOrientation(ArrowOrientation.Top);
						break;

					case TooltipPosition.Left:
						balloonBuilder.SetArrowOrientation(ArrowOrientation.End);
						break;

					case TooltipPosition.Right:
						balloonBuilder.SetArrowOrientation(ArrowOrientation.Start);
						break;

					default:
						balloonBuilder.SetArrowOrientation(ArrowOrientation.Bottom);
						break;
				}

				balloonBuilder.SetDismissWhenClicked(true);
				balloonBuilder.SetDismissWhenTouchOutside(TooltipEffect.GetTapAnywhereToDismiss(Element));
				balloonBuilder.SetPadding(12);
				// The listener is looked up when the balloon is dismissed, not when it is built.
				balloonBuilder.SetOnBalloonDismissListener(new LambdaOnBalloonDismissListener(() =>
				{
					TooltipEffect.GetListener(Element)
					             ?.OnTooltipDismissed(Element);
				}));

				_balloon = balloonBuilder.Build();

				if (position == TooltipPosition.Top) _balloon.ShowAlignTop(anchor);

				else if (position == TooltipPosition.Bottom) _balloon.ShowAsDropDown(anchor);

				else if (position == TooltipPosition.Left) _balloon.ShowAlignStart(anchor);

				else if (position == TooltipPosition.Right) _balloon.ShowAlignEnd(anchor);

				else _balloon.ShowAlignTop(anchor);

				// Shown is reported after the show call for the chosen placement.
				TooltipEffect.GetListener(Element)
				             ?.OnTooltipShown(Element);
			}
		}

		/// <summary>
		/// Derives from Java.Lang.Object so it can be handed to the Java-bound library as the
		/// dismiss interface.
		/// </summary>
		class LambdaOnBalloonDismissListener : Java.Lang.Object, IOnBalloonDismissListener
		{
			readonly Action _onBalloonDismissAction;

			public LambdaOnBalloonDismissListener(Action onBalloonDismissAction)
			{
				_onBalloonDismissAction = onBalloonDismissAction;
			}

			public void OnBalloonDismiss()
			{
				_onBalloonDismissAction?.Invoke();
			}
		}
	}
}
