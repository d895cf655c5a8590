/*
 * Turns user text into a decimal. It tries plain number parsing first and, if that fails,
 * evaluates the text as an NCalc expression. It then optionally rounds the value to the configured
 * places and checks it against inclusive minimum and maximum bounds. Every outcome comes back as
 * an EvaluationResult rather than an exception, with overflow, bad input and range failures told
 * apart by ErrorReason.
 */
using System;
using System.Globalization;
using System.Linq;
using Common.Extension;
using NCalc;

namespace ApplicationService.DataInput {
	public class DecimalResultExpressionEvaluator {
		public Decimal? MinValue { get; private set; }
		public Decimal? MaxValue { get; private set; }
		public UInt32? DecimalPlaces { get; private set; }

		public DecimalResultExpressionEvaluator(Decimal? minValue = null, Decimal? maxValue = null, UInt32? decimalPlaces = null) {
			this.MinValue = minValue;
			this.MaxValue = maxValue;
			// Decimal supports at most 28 decimal places, so larger requests are capped at 28.
			this.DecimalPlaces = decimalPlaces == null ? null : (UInt32?) Math.Min(28, (Int32) decimalPlaces.Value);
		}

		public EvaluationResult Parse(String input, IFormatProvider formatProvider = null) {
			input.AssertNotNull(nameof(input));

			Decimal parsedDecimal;
			try {
				// Without a format provider, parsing uses the current culture.
				if (formatProvider != null) {
					parsedDecimal = Decimal.Parse(input,
						NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowExponent,
						formatProvider);
				} else {
					parsedDecimal = Decimal.Parse(input,
						NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowExponent);
				}
			} catch (OverflowException) {
				// Overflow here means the text is numeric but beyond Decimal's range, so it is
				// reported as a system limit instead of being retried as an expression.
				return new EvaluationResult(false, Decimal.Zero, ErrorReason.OutOfSystemLimitation);
			} catch (Exception) {
				// Any other parse failure, such as "2*3.5" raising a format error, retries the
				// text as an NCalc expression, which yields 7.
				try {
					Expression expression = new Expression(input);
					var resultInDecimal = expression.Evaluate();

					// A result too large for Decimal, such as a huge double, makes
					// Convert.ToDecimal throw OverflowException, which is caught just below.
					parsedDecimal = Convert.ToDecimal(resultInDecimal);
				} catch (OverflowException) {
					return new EvaluationResult(false, Decimal.Zero, ErrorReason.OutOfSystemLimitation);
				} catch (Exception) {
					// Syntax errors and results that Convert.ToDecimal cannot convert end up here.
					return new EvaluationResult(false, Decimal.Zero, ErrorReason.InvalidInput);
				}
			}

			// Rounding happens before the range checks, so for example with 2 places and MaxValue
			// 1.00, the input 1.004 rounds to 1.00 and passes.
			parsedDecimal = this.DecimalPlaces == null ? parsedDecimal : Decimal.Round(parsedDecimal, (Int32) this.DecimalPlaces.Value, MidpointRounding.AwayFromZero);

			if (this.MinValue != null) {
				if (parsedDecimal < this.MinValue.Value) {
					// On failure Number is always zero; callers must check Succeeded and
					// ErrorReason.
					return new EvaluationResult(false, Decimal.Zero, ErrorReason.BelowMin);
				}
			}

			// Both bounds are inclusive, so a value exactly equal to MaxValue passes.
			if (this.MaxValue != null) {
				if (parsedDecimal > this.MaxValue.Value) {
					return new EvaluationResult(false, Decimal.Zero, ErrorReason.AboveMax);
				}
			}

			return new EvaluationResult(true, parsedDecimal, ErrorReason.None);
		}

		public readonly struct EvaluationResult {
			public EvaluationResult(Boolean succeeded, Decimal parsedNumber, ErrorReason errorReason) {
				this.Succeeded = succeeded;
				this.Number = parsedNumber;
				this.ErrorReason = errorReason;
			}

			public Boolean Succeeded { get; }
			public Decimal Number { get; }
			public ErrorReason ErrorReason { get; }
		}

		/// <summary>
		/// Aliases share the base members' numeric values, so SystemLimit equals
		/// OutOfSystemLimitation. Because None is 4, not 0, default(EvaluationResult) reports
		/// OutOfSystemLimitation.
		/// </summary>
		public enum ErrorReason {
			OutOfSystemLimitation,
			BelowMin,
			AboveMax,
			InvalidInput,
			None,
			SystemLimit = OutOfSystemLimitation,
			SystemLimitExceed = OutOfSystemLimitation,
			MinLimit = BelowMin,
			MinLimitExceed = BelowMin,
			MaxLimit = AboveMax,
			MaxLimitExceed = AboveMax,
			SystemLimitsExceeded = OutOfSystemLimitation,
			ValueNotLargerThanMin = BelowMin,
			ValueNotSmallThanMax = AboveMax,
			NotAValidExpression = InvalidInput,
		}
	}
}
