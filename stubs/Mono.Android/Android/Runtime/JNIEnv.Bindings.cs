// Stands in for Android.Runtime's JNI members that bound libraries call (JNIEnv, JValue, RegisterAttribute,
// XAPeerMembers, the Java collection wrappers): they reach the stand-in's Java side (Java.Interop.JniRuntime), no
// Java VM. Strings and collections handed to Java are kept under a handle and given back from it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Java.Interop;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed partial class AnnotationAttribute : Attribute
    {
        public AnnotationAttribute(string javaName)
        {
            JavaName = javaName;
        }

        public string JavaName { get; }
    }

    public partial interface IJavaObject : IDisposable, IJavaPeerable
    {
        IntPtr Handle { get; }
    }

    public partial class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType)
        {
        }
    }

    public partial struct JValue
    {
        internal readonly long Integral;
        internal readonly double Floating;

        public JValue(IntPtr value) { Integral = (long)value; Floating = 0; }
        public JValue(bool value) { Integral = value ? 1 : 0; Floating = 0; }
        public JValue(int value) { Integral = value; Floating = 0; }
        public JValue(long value) { Integral = value; Floating = 0; }
        public JValue(float value) { Integral = 0; Floating = value; }
        public JValue(double value) { Integral = 0; Floating = value; }
        public JValue(IJavaObject value) : this(value == null ? IntPtr.Zero : value.Handle) { }
    }

    public static partial class JNIEnv
    {
        public static IntPtr NewString(string text) => JniRuntime.NewHandle(text);

        /// <summary>
        /// The transfer argument is ignored, so the handle stays held; Xamarin.Android's
        /// JNIEnv.GetString deletes a local reference when told to.
        /// </summary>
        public static string GetString(IntPtr value, JniHandleOwnership transfer) => JniRuntime.ValueOf(value)?.ToString();

        public static void DeleteLocalRef(IntPtr value) => JniRuntime.Release(value);

        /// <summary>
        /// The same handle comes back, where JNI makes a separate global reference, and
        /// DeleteGlobalRef below does nothing here.
        /// </summary>
        public static IntPtr NewGlobalRef(IntPtr value) => value;

        public static void DeleteGlobalRef(IntPtr value)
        {
        }

        public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : value.Handle;

        public static T[] GetArray<T>(IntPtr array) => JniRuntime.ValueOf(array) is IEnumerable values ? values.Cast<T>().ToArray() : null;

        public static Array GetArray(IntPtr array, JniHandleOwnership transfer, Type elementType)
        {
            if (!(JniRuntime.ValueOf(array) is IEnumerable values))
            {
                return null;
            }
            var items = values.Cast<object>().ToArray();
            var typed = Array.CreateInstance(elementType, items.Length);
            Array.Copy(items, typed, items.Length);
            return typed;
        }

        public static IntPtr StartCreateInstance(string jniClassName, string signature, params JValue[] parameters) =>
            new JniRuntime.JavaObject(jniClassName).Handle;

        /// <summary>
        /// No constructor runs, and the signature and arguments are ignored; on Android this calls
        /// the Java constructor.
        /// </summary>
        public static void FinishCreateInstance(IntPtr instance, string signature, params JValue[] parameters)
        {
        }

        public static IntPtr GetObjectClass(IntPtr instance) =>
            JniRuntime.Resolve(instance) is JniRuntime.JavaObject javaObject ? JniRuntime.ClassOf(javaObject.ClassName).Handle : IntPtr.Zero;

        public static string GetClassNameFromInstance(IntPtr instance) => (JniRuntime.Resolve(instance) as JniRuntime.JavaObject)?.ClassName;

        /// <summary>
        /// Always true, whatever the object and class; JNI's IsInstanceOf checks the object's
        /// class.
        /// </summary>
        public static bool IsInstanceOf(IntPtr instance, IntPtr javaClass) => true;

        /// <summary>
        /// A method id names the method: its name and signature.
        /// </summary>
        public static IntPtr GetMethodID(IntPtr javaClass, string name, string signature) => JniRuntime.NewHandle(new MethodId(name, signature));

        public static unsafe void CallVoidMethod(IntPtr instance, IntPtr method, JValue* parameters) => Call(instance, method, parameters);

        public static unsafe bool CallBooleanMethod(IntPtr instance, IntPtr method, JValue* parameters) => Call(instance, method, parameters) is bool value && value;

        public static unsafe int CallIntMethod(IntPtr instance, IntPtr method, JValue* parameters) => Call(instance, method, parameters) is int value ? value : 0;

        public static unsafe IntPtr CallObjectMethod(IntPtr instance, IntPtr method, JValue* parameters) => JniRuntime.Reference(Call(instance, method, parameters)).Handle;

        public static unsafe void CallVoidMethod(IntPtr instance, IntPtr method) => Call(instance, method, null);

        public static unsafe bool CallBooleanMethod(IntPtr instance, IntPtr method) => Call(instance, method, null) is bool value && value;

        public static unsafe int CallIntMethod(IntPtr instance, IntPtr method) => Call(instance, method, null) is int value ? value : 0;

        public static unsafe IntPtr CallObjectMethod(IntPtr instance, IntPtr method) => JniRuntime.Reference(Call(instance, method, null)).Handle;

        private static unsafe object Call(IntPtr instance, IntPtr method, JValue* parameters)
        {
            var methodId = (MethodId)JniRuntime.Resolve(method);
            var javaObject = (JniRuntime.JavaObject)JniRuntime.Resolve(instance);
            var types = JniRuntime.Parse(methodId.Signature).Parameters;
            var values = new object[types.Count];
            for (var i = 0; parameters != null && i < types.Count; i++)
            {
                values[i] = JniRuntime.Read(types[i], parameters[i].Integral, parameters[i].Floating);
            }
            return JniRuntime.Invoke(javaObject.ClassName, javaObject, methodId.Name, methodId.Signature, values);
        }

        private sealed class MethodId
        {
            public MethodId(string name, string signature)
            {
                Name = name;
                Signature = signature;
            }

            public string Name { get; }

            public string Signature { get; }
        }
    }

    public static partial class JNINativeWrapper
    {
        /// <summary>
        /// The delegate comes back unwrapped; Xamarin.Android wraps it so that a managed exception
        /// is passed on to Java instead of escaping.
        /// </summary>
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    public static partial class TypeManager
    {
        /// <summary>
        /// Does nothing here, where Xamarin.Android records the packages and lookups for mapping
        /// Java types to managed ones.
        /// </summary>
        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
        {
        }

        /// <summary>
        /// Always null, where Xamarin.Android searches the mappings for the Java type.
        /// </summary>
        public static string LookupTypeMapping(string[] mappings, string javaType) => null;
    }

    public static partial class CharSequence
    {
        public static IntPtr ToLocalJniHandle(string value) => JniRuntime.NewHandle(value);

        public static IntPtr ToLocalJniHandle(Java.Lang.ICharSequence value) => JniRuntime.NewHandle(value?.ToString());
    }

    /// <summary>
    /// Stands in for JavaList: a list handed to Java is kept under a handle as it is and given back from it.
    /// </summary>
    public partial class JavaList<T>
    {
        public static IntPtr ToLocalJniHandle(IList<T> items) => JniRuntime.NewHandle(items);

        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => JniRuntime.ValueOf(handle) as IList<T>;
    }

    public partial class JavaSet<T>
    {
        public static IntPtr ToLocalJniHandle(ICollection<T> items) => JniRuntime.NewHandle(items);

        public static ICollection<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => JniRuntime.ValueOf(handle) as ICollection<T>;
    }

    public partial class JavaCollection<T>
    {
        public static IntPtr ToLocalJniHandle(ICollection<T> items) => JniRuntime.NewHandle(items);

        public static ICollection<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => JniRuntime.ValueOf(handle) as ICollection<T>;
    }

    public partial class JavaDictionary<K, V>
    {
        public static IntPtr ToLocalJniHandle(IDictionary<K, V> dictionary) => JniRuntime.NewHandle(dictionary);

        public static IDictionary<K, V> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => JniRuntime.ValueOf(handle) as IDictionary<K, V>;
    }
}
