/*
 * XAML markup extension that yields Value as ExpectedType, unwrapping OnIdiom or OnPlatform
 * wrappers of that type, or gives FallbackValue when Value fits neither. Because ExpectedType is
 * known only at run time, TryEvaluate builds TryEvaluateGeneric for it through reflection and gets
 * back a boxed EvaluationResult.
 */
using System;
using System.Reflection;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Toolkit.XF.Markups
{
	[ContentProperty(nameof(Value))]
	public class EvaluateValueExtension : IMarkupExtension
	{
		public object Value { get; set; }

		public Type ExpectedType { get; set; }
		public object FallbackValue { get; set; }

		public object ProvideValue(IServiceProvider serviceProvider)
		{
			// ExpectedType must be set; an int Value with ExpectedType double yields
			// FallbackValue, since a boxed int is not a double.
			return TryEvaluate(Value, ExpectedType, out var evaluatedValue) ? evaluatedValue : FallbackValue;
		}

		bool TryEvaluate(object value, Type expectedType, out object evaluatedValue)
		{
			object result = typeof(EvaluateValueExtension)
				.GetMethod(nameof(TryEvaluateGeneric), BindingFlags.Static | BindingFlags.NonPublic)
				.MakeGenericMethod(expectedType)
				.Invoke(this, new object[] { value });

			if (result is EvaluationResult)
			{
				var typedResult = (EvaluationResult)result;
				evaluatedValue = typedResult.Value;
				return typedResult.Result;
			}
			else
			{
				evaluatedValue = null;
				return false;
			}
		}

		static EvaluationResult TryEvaluateGeneric<T>(object value)
		{
			if (value is T)
			{
				var raw = (T)value;
				return new EvaluationResult { Result = true, Value = raw };
			}
			if (value is OnIdiom<T>)
				return TryEvaluateGeneric<T>((T)(OnIdiom<T>)value);
			if (value is OnPlatform<T>)
				return TryEvaluateGeneric<T>((T)(OnPlatform<T>)value);
			return new EvaluationResult { Result = false, Value = null };
		}

		/// <summary>
		/// Carries the success flag and the value back through the object returned by Invoke.
		/// </summary>
		struct EvaluationResult
		{
			public bool Result { get; set; }
			public object Value { get; set; }
		}
	}
}
