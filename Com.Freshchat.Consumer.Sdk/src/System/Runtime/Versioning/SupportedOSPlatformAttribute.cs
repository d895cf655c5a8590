/*
 * Declares an internal SupportedOSPlatformAttribute in System.Runtime.Versioning, with missing XML
 * doc warnings suppressed. Because of Conditional("NEVER"), uses of it are dropped from compiled
 * metadata unless NEVER is defined.
 */
#pragma warning disable CS1591

namespace System.Runtime.Versioning
{
	[global::System.Diagnostics.Conditional ("NEVER")]
	[global::System.AttributeUsage (
		global::System.AttributeTargets.Assembly |
		global::System.AttributeTargets.Module |
		global::System.AttributeTargets.Class |
		global::System.AttributeTargets.Struct |
		global::System.AttributeTargets.Constructor |
		global::System.AttributeTargets.Method |
		global::System.AttributeTargets.Property |
		global::System.AttributeTargets.Event,
		AllowMultiple = true, Inherited = false
	)]
	sealed class SupportedOSPlatformAttribute : global::System.Attribute {
		/// <summary>
		/// The platform name is accepted but never stored.
		/// </summary>
		public SupportedOSPlatformAttribute (string platformName) {}
	}
}
