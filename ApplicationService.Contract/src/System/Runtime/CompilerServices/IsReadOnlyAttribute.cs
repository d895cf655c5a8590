/*
 * Declares the internal IsReadOnlyAttribute, which C# uses to mark readonly references.
 */
namespace System.Runtime.CompilerServices
{
	internal sealed class IsReadOnlyAttribute : Attribute
	{
		public IsReadOnlyAttribute()
		{
		}
	}
}
