// Stands in for Java.Interop's JNI members (JniPeerMembers, JniObjectReference, JniArgumentValue, EventHelper):
// no Java VM is reached. A handle names an object of the stand-in's Java side (JniRuntime), which keeps what a
// setter puts on it and gives it back to the getter; a call that returns the receiver's own type (a builder)
// returns the receiver, one that returns another Java type returns a peer object of the stand-in (kept, so the
// same getter or static call gives the same object again), and any other call returns the type's default.
// Every call is written to JniRuntime.Invocations; a call an SDK answers through a callback is answered (Answers).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Java.Interop
{
    public partial interface IJavaPeerable
    {
    }

    public enum JniObjectReferenceType
    {
        Invalid = 0,
        Local = 1,
        Global = 2,
        WeakGlobal = 3
    }

    public partial struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle, JniObjectReferenceType type = JniObjectReferenceType.Local)
        {
            Handle = handle;
            Type = handle == IntPtr.Zero ? JniObjectReferenceType.Invalid : type;
        }

        public IntPtr Handle { get; }

        public JniObjectReferenceType Type { get; }

        public bool IsValid => Handle != IntPtr.Zero;
    }

    /// <summary>
    /// One argument of a call, read by the call's JNI signature: a handle, a whole number or a floating one.
    /// </summary>
    public partial struct JniArgumentValue
    {
        internal readonly long Integral;
        internal readonly double Floating;

        public JniArgumentValue(IntPtr value) { Integral = (long)value; Floating = 0; }
        public JniArgumentValue(JniObjectReference value) : this(value.Handle) { }
        public JniArgumentValue(IJavaPeerable value) : this(value == null ? IntPtr.Zero : ((Java.Lang.Object)value).Handle) { }
        public JniArgumentValue(bool value) { Integral = value ? 1 : 0; Floating = 0; }
        public JniArgumentValue(sbyte value) { Integral = value; Floating = 0; }
        public JniArgumentValue(char value) { Integral = value; Floating = 0; }
        public JniArgumentValue(short value) { Integral = value; Floating = 0; }
        public JniArgumentValue(int value) { Integral = value; Floating = 0; }
        public JniArgumentValue(long value) { Integral = value; Floating = 0; }
        public JniArgumentValue(float value) { Integral = 0; Floating = value; }
        public JniArgumentValue(double value) { Integral = 0; Floating = value; }
    }

    public partial class JniType
    {
        internal JniType(string name)
        {
            Name = name;
            // Any class name gets a class object here, made on first use, while the real JniType
            // looks the class up in the VM and throws when it is not found.
            PeerReference = new JniObjectReference(JniRuntime.ClassOf(name).Handle, JniObjectReferenceType.Global);
        }

        public string Name { get; }

        public JniObjectReference PeerReference { get; }
    }

    public partial class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            JniPeerType = new JniType(jniPeerTypeName);
            InstanceMethods = new JniInstanceMethods(this);
            StaticMethods = new JniStaticMethods(this);
            InstanceFields = new JniInstanceFields(this);
            StaticFields = new JniStaticFields(this);
        }

        public string JniPeerTypeName { get; }

        public Type ManagedPeerType { get; }

        public JniType JniPeerType { get; }

        public JniInstanceMethods InstanceMethods { get; }

        public JniStaticMethods StaticMethods { get; }

        public JniInstanceFields InstanceFields { get; }

        public JniStaticFields StaticFields { get; }

        public sealed partial class JniInstanceMethods
        {
            private readonly JniPeerMembers _members;

            internal JniInstanceMethods(JniPeerMembers members)
            {
                _members = members;
            }

            public unsafe JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
            {
                var javaObject = new JniRuntime.JavaObject(_members.JniPeerTypeName);
                // Read gets no signature here, so the recorded <init> call always has an empty
                // argument list, while the real call passes the arguments on to the Java
                // constructor.
                JniRuntime.Invoke(_members.JniPeerTypeName, javaObject, "<init>", constructorSignature, JniRuntime.Read(parameters));
                return new JniObjectReference(javaObject.Handle);
            }

            /// <summary>
            /// The body is empty because StartCreateInstance has already recorded the constructor
            /// call; in Java.Interop, when the object was only allocated at the start, the Java
            /// constructor is called here.
            /// </summary>
            public unsafe void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters)
            {
            }

            private unsafe object Invoke(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                var (name, signature) = JniRuntime.Split(encodedMember);
                return JniRuntime.Invoke(_members.JniPeerTypeName, JniRuntime.JavaObjectOf((Java.Lang.Object)self), name, signature, JniRuntime.Read(parameters, signature));
            }

            /// <summary>
            /// Abstract, virtual and nonvirtual calls all take the same path here; under JNI, a
            /// nonvirtual call runs this type's own method even when the receiver's class overrides
            /// it.
            /// </summary>
            public unsafe void InvokeAbstractVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Invoke(encodedMember, self, parameters);
            public unsafe void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Invoke(encodedMember, self, parameters);
            public unsafe void InvokeNonvirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Invoke(encodedMember, self, parameters);
            public unsafe JniObjectReference InvokeAbstractObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => JniRuntime.Reference(Invoke(encodedMember, self, parameters));
            public unsafe JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => JniRuntime.Reference(Invoke(encodedMember, self, parameters));
            public unsafe JniObjectReference InvokeNonvirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => JniRuntime.Reference(Invoke(encodedMember, self, parameters));
            public unsafe bool InvokeAbstractBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => JniRuntime.As<bool>(Invoke(encodedMember, self, parameters));
            public unsafe bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => JniRuntime.As<bool>(Invoke(encodedMember, self, parameters));
            public unsafe bool InvokeNonvirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => JniRuntime.As<bool>(Invoke(encodedMember, self, parameters));
            public unsafe int InvokeAbstractInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => JniRuntime.As<int>(Invoke(encodedMember, self, parameters));
            public unsafe int InvokeVirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => JniRuntime.As<int>(Invoke(encodedMember, self, parameters));
            public unsafe int InvokeNonvirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => JniRuntime.As<int>(Invoke(encodedMember, self, parameters));
            public unsafe long InvokeVirtualInt64Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => JniRuntime.As<long>(Invoke(encodedMember, self, parameters));
            public unsafe long InvokeNonvirtualInt64Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => JniRuntime.As<long>(Invoke(encodedMember, self, parameters));
            public unsafe float InvokeVirtualSingleMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => JniRuntime.As<float>(Invoke(encodedMember, self, parameters));
            public unsafe float InvokeNonvirtualSingleMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => JniRuntime.As<float>(Invoke(encodedMember, self, parameters));
            public unsafe double InvokeVirtualDoubleMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => JniRuntime.As<double>(Invoke(encodedMember, self, parameters));
        }

        public sealed partial class JniStaticMethods
        {
            private readonly JniPeerMembers _members;

            internal JniStaticMethods(JniPeerMembers members)
            {
                _members = members;
            }

            private unsafe object Invoke(string encodedMember, JniArgumentValue* parameters)
            {
                var (name, signature) = JniRuntime.Split(encodedMember);
                return JniRuntime.Invoke(_members.JniPeerTypeName, null, name, signature, JniRuntime.Read(parameters, signature));
            }

            public unsafe void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters) => Invoke(encodedMember, parameters);
            public unsafe JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters) => JniRuntime.Reference(Invoke(encodedMember, parameters));
            public unsafe bool InvokeBooleanMethod(string encodedMember, JniArgumentValue* parameters) => JniRuntime.As<bool>(Invoke(encodedMember, parameters));
            public unsafe int InvokeInt32Method(string encodedMember, JniArgumentValue* parameters) => JniRuntime.As<int>(Invoke(encodedMember, parameters));
        }

        public sealed partial class JniInstanceFields
        {
            private readonly JniPeerMembers _members;

            internal JniInstanceFields(JniPeerMembers members)
            {
                _members = members;
            }

            private object Get(string encodedMember, IJavaPeerable self) =>
                JniRuntime.GetField(JniRuntime.JavaObjectOf((Java.Lang.Object)self), encodedMember);

            private void Set(string encodedMember, IJavaPeerable self, object value) =>
                JniRuntime.JavaObjectOf((Java.Lang.Object)self).Fields[JniRuntime.Split(encodedMember).Name] = value;

            public int GetInt32Value(string encodedMember, IJavaPeerable self) => JniRuntime.As<int>(Get(encodedMember, self));
            public JniObjectReference GetObjectValue(string encodedMember, IJavaPeerable self) => JniRuntime.Reference(Get(encodedMember, self));
            public void SetValue(string encodedMember, IJavaPeerable self, int value) => Set(encodedMember, self, value);
            public void SetValue(string encodedMember, IJavaPeerable self, JniObjectReference value) => Set(encodedMember, self, JniRuntime.ValueOf(value.Handle));
        }

        public sealed partial class JniStaticFields
        {
            private readonly JniPeerMembers _members;

            internal JniStaticFields(JniPeerMembers members)
            {
                _members = members;
            }

            /// <summary>
            /// A static object field (an enum constant) is one peer object, the same on every read.
            /// </summary>
            public JniObjectReference GetObjectValue(string encodedMember) =>
                JniRuntime.Reference(JniRuntime.GetField(JniRuntime.ClassOf(_members.JniPeerTypeName), encodedMember));
        }
    }

    /// <summary>
    /// One call that would have reached Java: the Java type, the method, the receiver's peer (null for a static
    /// call) and the arguments (strings, numbers and peer objects).
    /// </summary>
    public sealed partial class JniInvocation
    {
        internal JniInvocation(string typeName, string name, string signature, object receiver, object[] arguments)
        {
            TypeName = typeName;
            Name = name;
            Signature = signature;
            Receiver = receiver;
            Arguments = arguments;
        }

        public string TypeName { get; }

        public string Name { get; }

        public string Signature { get; }

        public object Receiver { get; }

        public IReadOnlyList<object> Arguments { get; }

        public override string ToString() => $"{TypeName}.{Name}{Signature}";
    }

    /// <summary>
    /// The stand-in's Java side: the objects the handles name and the calls made on them.
    /// </summary>
    public static partial class JniRuntime
    {
        private static readonly object _lock = new object();
        private static readonly Dictionary<IntPtr, object> _handles = new Dictionary<IntPtr, object>();
        private static readonly Dictionary<string, JavaObject> _classes = new Dictionary<string, JavaObject>();
        private static readonly List<JniInvocation> _invocations = new List<JniInvocation>();
        private static long _nextHandle = 0x1000;

        /// <summary>
        /// The calls made so far, oldest first.
        /// </summary>
        public static IReadOnlyList<JniInvocation> Invocations
        {
            get
            {
                lock (_lock)
                {
                    return _invocations.ToArray();
                }
            }
        }

        /// <summary>
        /// An object of the Java side: its class, the fields its setters put on it, and its managed peer.
        /// </summary>
        internal sealed class JavaObject
        {
            private WeakReference _peer;

            public JavaObject(string className, Java.Lang.Object peer = null)
            {
                ClassName = className;
                Peer = peer;
                Handle = NewHandle(this);
            }

            public string ClassName { get; }

            public IntPtr Handle { get; }

            /// <summary>
            /// The managed peer, held weakly as the runtime does: once it is gone a new one is made for the handle.
            /// </summary>
            public Java.Lang.Object Peer
            {
                get => _peer?.Target as Java.Lang.Object;
                set => _peer = value == null ? null : new WeakReference(value);
            }

            public Dictionary<string, object> Fields { get; } = new Dictionary<string, object>();

            public object Value => (object)Peer ?? this;
        }

        internal static IntPtr NewHandle(object value)
        {
            if (value == null)
            {
                return IntPtr.Zero;
            }
            lock (_lock)
            {
                var handle = new IntPtr(++_nextHandle);
                _handles[handle] = value;
                return handle;
            }
        }

        internal static object Resolve(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
            {
                return null;
            }
            lock (_lock)
            {
                return _handles.TryGetValue(handle, out var value) ? value : null;
            }
        }

        /// <summary>
        /// The value a handle names: a string, a number, a collection, or a Java object (its peer once it has one).
        /// </summary>
        internal static object ValueOf(IntPtr handle)
        {
            var value = Resolve(handle);
            return value is JavaObject javaObject ? javaObject.Value : value;
        }

        /// <summary>
        /// Lets go of a handle made for a value (a string or a collection); Java objects keep theirs.
        /// </summary>
        internal static void Release(IntPtr handle)
        {
            lock (_lock)
            {
                if (_handles.TryGetValue(handle, out var value) && !(value is JavaObject))
                {
                    _handles.Remove(handle);
                }
            }
        }

        internal static JavaObject ClassOf(string className)
        {
            lock (_lock)
            {
                if (!_classes.TryGetValue(className, out var javaClass))
                {
                    javaClass = new JavaObject("java/lang/Class");
                    _classes[className] = javaClass;
                }
                return javaClass;
            }
        }

        internal static JavaObject JavaObjectOf(Java.Lang.Object peer) => peer == null ? null : (JavaObject)Resolve(peer.Handle);

        internal static string ClassNameOf(Type type) =>
            type.GetCustomAttributes(typeof(Android.Runtime.RegisterAttribute), false).OfType<Android.Runtime.RegisterAttribute>().FirstOrDefault()?.Name
            ?? type.FullName.Replace('.', '/');

        internal static JniObjectReference Reference(object value)
        {
            switch (value)
            {
                case null:
                    return default;
                case JavaObject javaObject:
                    return new JniObjectReference(javaObject.Handle);
                case Java.Lang.Object peer:
                    return new JniObjectReference(peer.Handle);
                default:
                    return new JniObjectReference(NewHandle(value));
            }
        }

        internal static T As<T>(object value) => value is T typed ? typed : default;

        internal static (string Name, string Signature) Split(string encodedMember)
        {
            var dot = encodedMember.IndexOf('.');
            return dot < 0 ? (encodedMember, "()V") : (encodedMember.Substring(0, dot), encodedMember.Substring(dot + 1));
        }

        /// <summary>
        /// The parameter types of a JNI signature, one descriptor each ("I", "Ljava/lang/String;", "[B", ...), and
        /// its return type.
        /// </summary>
        internal static (List<string> Parameters, string Return) Parse(string signature)
        {
            var parameters = new List<string>();
            if (!signature.StartsWith("("))
            {
                return (parameters, signature);
            }
            var index = 1;
            while (index < signature.Length && signature[index] != ')')
            {
                var start = index;
                while (signature[index] == '[')
                {
                    index++;
                }
                index = signature[index] == 'L' ? signature.IndexOf(';', index) + 1 : index + 1;
                parameters.Add(signature.Substring(start, index - start));
            }
            return (parameters, signature.Substring(index + 1));
        }

        internal static unsafe object[] Read(JniArgumentValue* parameters, string signature = null)
        {
            if (parameters == null || signature == null)
            {
                return Array.Empty<object>();
            }
            var types = Parse(signature).Parameters;
            var values = new object[types.Count];
            for (var i = 0; i < types.Count; i++)
            {
                values[i] = Read(types[i], parameters[i].Integral, parameters[i].Floating);
            }
            return values;
        }

        internal static object Read(string type, long integral, double floating)
        {
            switch (type[0])
            {
                case 'Z': return integral != 0;
                case 'B': return (sbyte)integral;
                case 'C': return (char)integral;
                case 'S': return (short)integral;
                case 'I': return (int)integral;
                case 'J': return integral;
                case 'F': return (float)floating;
                case 'D': return floating;
                default: return ValueOf(new IntPtr(integral));
            }
        }

        internal static object GetField(JavaObject target, string encodedMember)
        {
            var (name, type) = Split(encodedMember);
            lock (target.Fields)
            {
                if (!target.Fields.TryGetValue(name, out var value))
                {
                    // A field never set reads as zero, false or null for primitives and java/
                    // types, as in Java, but as a new peer object for any other object type, kept
                    // for later reads; a Java object field starts as null.
                    value = DefaultOf(type, !type.StartsWith("Ljava/"));
                    target.Fields[name] = value;
                }
                return value is JavaObject javaObject ? javaObject.Value : value;
            }
        }

        /// <summary>
        /// A new peer object of the stand-in for an object type (kept where asked), the default for others.
        /// </summary>
        private static object DefaultOf(string type, bool objects)
        {
            switch (type[0])
            {
                case 'Z': return false;
                case 'B': return (sbyte)0;
                case 'C': return '\0';
                case 'S': return (short)0;
                case 'I': return 0;
                case 'J': return 0L;
                case 'F': return 0f;
                case 'D': return 0d;
                case 'L' when objects && type != "Ljava/lang/String;" && type != "Ljava/lang/CharSequence;":
                    return new JavaObject(type.Substring(1, type.Length - 2));
                default: return null;
            }
        }

        /// <summary>
        /// Runs a call on the Java side: a setter keeps its value on the object (or on the class for a static
        /// one), a getter gives back what was kept, a call returning the receiver's type returns the receiver.
        /// </summary>
        internal static object Invoke(string typeName, JavaObject receiver, string name, string signature, object[] arguments)
        {
            lock (_lock)
            {
                _invocations.Add(new JniInvocation(typeName, name, signature, receiver?.Value, arguments));
            }
            Answer(typeName, name, arguments);
            var returnType = Parse(signature).Return;
            var target = receiver ?? ClassOf(typeName);
            var property = PropertyName(name, arguments.Length);
            lock (target.Fields)
            {
                if (name.StartsWith("set") && name.Length > 3 && arguments.Length == 1)
                {
                    target.Fields[name.Substring(3)] = arguments[0];
                }
                var key = property ?? (receiver == null ? name + signature : null);
                if (key != null && !name.StartsWith("set") && target.Fields.TryGetValue(key, out var kept))
                {
                    return kept is JavaObject javaObject ? javaObject.Value : kept;
                }
                if (returnType == "V" || name == "<init>")
                {
                    return null;
                }
                if (receiver != null && returnType == "L" + receiver.ClassName + ";")
                {
                    return receiver.Value;
                }
                var result = DefaultOf(returnType, !returnType.StartsWith("Ljava/"));
                if (key != null && result != null)
                {
                    target.Fields[key] = result;
                }
                return result;
            }
        }

        private static string PropertyName(string name, int argumentCount)
        {
            if (argumentCount != 0)
            {
                return null;
            }
            if (name.StartsWith("get") && name.Length > 3)
            {
                return name.Substring(3);
            }
            if (name.StartsWith("is") && name.Length > 2)
            {
                return name.Substring(2);
            }
            return null;
        }

        /// <summary>
        /// The managed peer of a handle as T: the object itself, or a new peer of T (its invoker for an interface
        /// or abstract class) bound to the handle.
        /// </summary>
        internal static T GetObject<T>(IntPtr handle) where T : class => (T)GetObject(handle, typeof(T));

        internal static object GetObject(IntPtr handle, Type type)
        {
            var value = Resolve(handle);
            switch (value)
            {
                case null:
                    return null;
                case JavaObject javaObject when javaObject.Peer != null && type.IsInstanceOfType(javaObject.Peer):
                    return javaObject.Peer;
                case JavaObject javaObject:
                    var peerType = PeerTypeOf(type);
                    var constructor = peerType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), typeof(Android.Runtime.JniHandleOwnership) }, null);
                    if (constructor == null)
                    {
                        throw new InvalidCastException($"No peer of type '{type}' can be made for the Java object of class '{javaObject.ClassName}'.");
                    }
                    return constructor.Invoke(new object[] { handle, Android.Runtime.JniHandleOwnership.DoNotTransfer });
                case string text when type.IsAssignableFrom(typeof(Java.Lang.String)):
                    return new Java.Lang.String(text);
                default:
                    return type.IsInstanceOfType(value) ? value : null;
            }
        }

        private static Type PeerTypeOf(Type type)
        {
            if (!type.IsInterface && !type.IsAbstract)
            {
                return type;
            }
            return type.Assembly.GetType(type.FullName + "Invoker")
                ?? type.Assembly.GetTypes().FirstOrDefault(t => t.Name == type.Name + "Invoker" && type.IsAssignableFrom(t))
                ?? type;
        }
    }

    /// <summary>
    /// Adds and removes event handlers through one listener implementor, set as the listener on first use.
    /// </summary>
    public static partial class EventHelper
    {
        public static void AddEventHandler<TInterface, TImplementor>(ref WeakReference implementor, Func<TImplementor> creator, Action<TInterface> setListener, Action<TImplementor> add)
            where TImplementor : Java.Lang.Object, TInterface
        {
            var current = implementor?.Target as TImplementor;
            if (current == null)
            {
                current = creator();
                implementor = new WeakReference(current, true);
                setListener(current);
            }
            add(current);
        }

        public static void RemoveEventHandler<TInterface, TImplementor>(ref WeakReference implementor, Func<TImplementor, bool> empty, Action<TInterface> unsetListener, Action<TImplementor> remove)
            where TImplementor : Java.Lang.Object, TInterface
        {
            var current = implementor?.Target as TImplementor;
            if (current == null)
            {
                return;
            }
            remove(current);
            if (empty(current))
            {
                unsetListener(current);
                implementor = null;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor, AllowMultiple = false)]
    public sealed partial class JavaTypeParametersAttribute : Attribute
    {
        public JavaTypeParametersAttribute(string[] typeParameters)
        {
            TypeParameters = typeParameters;
        }

        public string[] TypeParameters { get; }
    }
}
