/*
 * Passes Java package to managed type mappings to TypeManager; both arrays are empty, so nothing
 * is registered.
 */
using System;
using Android.Runtime;

namespace Java.Interop {

	internal class __TypeRegistrations {

		public static void RegisterPackages ()
		{
			TypeManager.RegisterPackages (
					new string[] {
					},
					new Converter<string, Type>[] {
					});
		}

		static Type Lookup (string[] mappings, string javaType)
		{
			var managedType = TypeManager.LookupTypeMapping (mappings, javaType);
			// An unmapped Java type yields null instead of a Type.
			if (managedType == null)
				return null;
			return Type.GetType (managedType);
		}
	}
}
