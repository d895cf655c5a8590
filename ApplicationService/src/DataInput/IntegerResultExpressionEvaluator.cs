/*
 * Turns user text into an Int32 within optional bounds. Plain integers are parsed directly, and
 * any other text is evaluated as an NCalc expression and rounded. The number is then checked
 * against inclusive minimum and maximum limits. Failures come back as an EvaluationResult with
 * Number 0 and an ErrorReason rather than as exceptions.
 */
using System;
using System.Globalization;
using Common.Extension;
using NCalc;

namespace ApplicationService.DataInput {
	public class IntegerResultExpressionEvaluator {
		public Int32? MinValue { get; private set; }
		public Int32? MaxValue { get; private set; }

		public IntegerResultExpressionEvaluator(Int32? minValue = null, Int32? maxValue = null) {
			this.MinValue = minValue;
			this.MaxValue = maxValue;
		}

		public EvaluationResult Parse(String input) {
			input.AssertNotNull(nameof(input));

			Int32 parsedInt;
			try {
				// Only surrounding whitespace and a leading sign are allowed, so " -42 " parses
				// here, while "1,000" or "2+3" fails and falls through to expression evaluation.
				parsedInt = Int32.Parse(input, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign);
			} catch (OverflowException) {
				return new EvaluationResult(false, 0, ErrorReason.OutOfSystemLimitation);
			} catch (Exception) {
				try {
					Expression expression = new Expression(input);
					var resultInDecimal = Convert.ToDecimal(expression.Evaluate());
					// Decimal.Round rounds midpoints to the nearest even number, so an expression
					// yielding 2.5 gives 2 and 3.5 gives 4.
					var roundedInt = Decimal.Round(resultInDecimal);

					parsedInt = Convert.ToInt32(roundedInt);
				} catch (OverflowException) {
					return new EvaluationResult(false, 0, ErrorReason.OutOfSystemLimitation);
				} catch (Exception) {
					return new EvaluationResult(false, 0, ErrorReason.InvalidInput);
				}
			}

			// Both bounds are inclusive: with MinValue 1, an input of 1 passes and 0 gives
			// BelowMin.
			if (this.MinValue != null) {
				if (parsedInt.CompareTo(this.MinValue.Value) < 0) {
					return new EvaluationResult(false, 0, ErrorReason.BelowMin);
				}
			}

			if (this.MaxValue != null) {
				if (parsedInt.CompareTo(this.MaxValue.Value) > 0) {
					return new EvaluationResult(false, 0, ErrorReason.AboveMax);
				}
			}

			return new EvaluationResult(true, parsedInt, ErrorReason.None);
		}

		public readonly struct EvaluationResult {
			public EvaluationResult(Boolean succeeded, Int32 parsedNumber, ErrorReason errorReason) {
				this.Succeeded = succeeded;
				this.Number = parsedNumber;
				this.ErrorReason = errorReason;
			}

			public Boolean Succeeded { get; }
			public Int32 Number { get; }
			public ErrorReason ErrorReason { get; }
		}

		public enum ErrorReason {
			OutOfSystemLimitation,
			BelowMin,
			AboveMax,
			InvalidInput,
			None,
			/// <summary>
			/// The names below are aliases that share the first five values, so for example
			/// IvalidNumber compares equal to OutOfSystemLimitation.
			/// </summary>
			SystemLimit = OutOfSystemLimitation,
			SystemLimitExceed = OutOfSystemLimitation,
			MinLimit = BelowMin,
			MinLimitExceed = BelowMin,
			MaxLimit = AboveMax,
			MaxLimitExceed = AboveMax,
			IvalidNumber = OutOfSystemLimitation,
			LessThanMinValue = BelowMin,
			GreaterThanMaxValue = AboveMax,
			InvalidSyntax = InvalidInput,
		}
	}
}
