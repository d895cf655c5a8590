using Android.Runtime;
using Java.Interop;
using System;


namespace Com.Telmelor.Balloon {

	/// <summary>
	/// <para>TextForm.kt provides styling features for the text contents of the <see cref="T:Com.Telmelor.Balloon.Balloon" />.</para>
	/// </summary>
	/// <java-name>
	/// com/telmelor/balloon/TextForm
	/// </java-name>
	[global::Android.Runtime.Register ("com/telmelor/balloon/TextForm", DoNotGenerateAcw=true)]
	public sealed partial class TextForm : global::Java.Lang.Object {

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// <para>The constructor of the <see cref="T:Com.Telmelor.Balloon.TextForm" /> class with the <see cref="T:Com.Telmelor.Balloon.TextForm.Builder" />.</para>
		/// </summary>
		/// <java-name>
		/// &lt;init&gt;
		/// </java-name>
		[Register (".ctor", "(Lcom/telmelor/balloon/TextForm$Builder;Lkotlin/jvm/internal/DefaultConstructorMarker;)V", "")]
		public unsafe TextForm (global::Com.Telmelor.Balloon.TextForm.Builder builder, global::Kotlin.Jvm.Internal.DefaultConstructorMarker? _constructor_marker) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A subclass or an activation path may already have bound a Java peer before this body
			// runs, so constructing a second Java object here would orphan the first; the early
			// return keeps exactly one peer per managed instance.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Two slots match the two parameters in the JNI signature, in the same order;
				// adding or reordering a parameter means changing both the array size and the
				// signature string together.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null builder is passed to Java as a null reference rather than rejected here,
				// so any null check happens on the Java side.
				__args [0] = new JniArgumentValue ((builder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) builder).Handle);
				// The marker parameter exists only to select this particular Java constructor
				// overload; passing null for it is the expected call.
				__args [1] = new JniArgumentValue ((_constructor_marker == null) ? IntPtr.Zero : ((global::Java.Lang.Object) _constructor_marker).Handle);
				// Creation is split into start and finish so the managed type can be recorded
				// before the Java constructor runs; the signature string must match the Java
				// constructor exactly or the lookup fails at run time.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/telmelor/balloon/TextForm$Builder;Lkotlin/jvm/internal/DefaultConstructorMarker;)V", this.GetType (), __args);
				// The local reference returned by creation is handed over to this object, which
				// turns it into its own long-lived handle; using DoNotTransfer here would leak the
				// local reference.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/telmelor/balloon/TextForm$Builder;Lkotlin/jvm/internal/DefaultConstructorMarker;)V", this, __args);
			} finally {
				// Keeps the managed builder reachable until the Java call has finished, because
				// only its raw handle was placed in the argument array and the collector cannot
				// see that use.
				global::System.GC.KeepAlive (builder);
				global::System.GC.KeepAlive (_constructor_marker);
			}
		}

		/// <summary>
		/// <para>Whether to include font padding.</para>
		/// </summary>
		/// <java-name>
		/// getIncludeFontPadding
		/// </java-name>
		public unsafe bool IncludeFontPadding {
			// The method name and the JNI signature "()Z" must stay in step with the Java getter;
			// a mismatch surfaces only when the property is first read.
			[Register ("getIncludeFontPadding", "()Z", "")]
			get {
				// Calls are nonvirtual because the class is sealed on both sides, which skips a
				// virtual method lookup on every access.
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("getIncludeFontPadding.()Z", this, null);
			}
		}

		/// <summary>
		/// <para>the <see cref="T:Android.Text.Method.IMovementMethod" /> used for the balloon's text field.</para>
		/// </summary>
		/// <java-name>
		/// getMovementMethod
		/// </java-name>
		public unsafe global::Android.Text.Method.IMovementMethod? MovementMethod {
			[Register ("getMovementMethod", "()Landroid/text/method/MovementMethod;", "")]
			get {
				// The returned local reference is handed to GetObject, which either wraps it or
				// reuses an existing managed peer; a null Java result comes back as null.
				return global::Java.Lang.Object.GetObject<global::Android.Text.Method.IMovementMethod> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getMovementMethod.()Landroid/text/method/MovementMethod;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// <para>The CharSequence text contents for the balloon's text field.</para>
		/// </summary>
		/// <java-name>
		/// getText
		/// </java-name>
		public unsafe global::Java.Lang.ICharSequence? TextFormatted {
			[Register ("getText", "()Ljava/lang/CharSequence;", "")]
			get {
				// Returns the Java CharSequence as is, so spans and styling survive; use Text when
				// only the plain characters are needed.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.ICharSequence> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getText.()Ljava/lang/CharSequence;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Plain string view of TextFormatted; it is null when no text is set and drops any span
		/// formatting, so "Hi" with a bold span reads back as just "Hi".
		/// </summary>
		public string? Text {
			get {
				// Each read crosses into Java twice, once for the getter and once for toString, so
				// callers reading it repeatedly should keep the result.
				return TextFormatted?.ToString ();
			}
		}

		/// <summary>
		/// <para>The color of text.</para>
		/// </summary>
		/// <java-name>
		/// getTextColor
		/// </java-name>
		public unsafe int TextColor {
			[Register ("getTextColor", "()I", "")]
			get {
				// The colour comes back as a packed int exactly as Java stores it; no conversion
				// to a managed colour type happens here.
				return _members.InstanceMethods.InvokeNonvirtualInt32Method ("getTextColor.()I", this, null);
			}
		}

		/// <summary>
		/// <para>The gravity of text.</para>
		/// </summary>
		/// <java-name>
		/// getTextGravity
		/// </java-name>
		public unsafe int TextGravity {
			[Register ("getTextGravity", "()I", "")]
			get {
				// Gravity is a raw int flag value taken unchanged from Java.
				return _members.InstanceMethods.InvokeNonvirtualInt32Method ("getTextGravity.()I", this, null);
			}
		}

		/// <summary>
		/// <para>Option to enable html in the text field.</para>
		/// </summary>
		/// <java-name>
		/// getTextIsHtml
		/// </java-name>
		public unsafe bool TextIsHtml {
			[Register ("getTextIsHtml", "()Z", "")]
			get {
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("getTextIsHtml.()Z", this, null);
			}
		}

		/// <summary>
		/// <para>Letter spacing for the text. This value will be space between letters.</para>
		/// </summary>
		/// <java-name>
		/// getTextLetterSpacing
		/// </java-name>
		public unsafe global::Java.Lang.Float? TextLetterSpacing {
			// The boxed Float type lets the value be null, meaning no letter spacing was chosen,
			// which a plain float could not express.
			[Register ("getTextLetterSpacing", "()Ljava/lang/Float;", "")]
			get {
				// Unlike the primitive getters, this one may return null.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Float> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getTextLetterSpacing.()Ljava/lang/Float;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// <para>Line spacing for the text. This value will be space between lines.</para>
		/// </summary>
		/// <java-name>
		/// getTextLineSpacing
		/// </java-name>
		public unsafe global::Java.Lang.Float? TextLineSpacing {
			[Register ("getTextLineSpacing", "()Ljava/lang/Float;", "")]
			get {
				// Null here means no line spacing was set, kept separate from an explicit zero.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Float> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getTextLineSpacing.()Ljava/lang/Float;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// <para>Size of text.</para>
		/// </summary>
		/// <java-name>
		/// getTextSize
		/// </java-name>
		public unsafe float TextSize {
			[Register ("getTextSize", "()F", "")]
			get {
				// The size is returned as a float exactly as stored on the Java side; no unit
				// conversion takes place here.
				return _members.InstanceMethods.InvokeNonvirtualSingleMethod ("getTextSize.()F", this, null);
			}
		}

		/// <summary>
		/// <para>Style of text.</para>
		/// </summary>
		/// <java-name>
		/// getTextStyle
		/// </java-name>
		public unsafe int TextStyle {
			[Register ("getTextStyle", "()I", "")]
			get {
				// Style is a raw int value passed through unchanged.
				return _members.InstanceMethods.InvokeNonvirtualInt32Method ("getTextStyle.()I", this, null);
			}
		}

		/// <summary>
		/// <para>Font of text.</para>
		/// </summary>
		/// <java-name>
		/// getTextTypeface
		/// </java-name>
		public unsafe global::Android.Graphics.Typeface? TextTypeface {
			[Register ("getTextTypeface", "()Landroid/graphics/Typeface;", "")]
			get {
				// May be null when no typeface object was supplied to the builder.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Typeface> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getTextTypeface.()Landroid/graphics/Typeface;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Binds this wrapper to the Java class by its JNI name; renaming or moving the Java class
		/// breaks every member lookup at run time.
		/// </summary>
		private static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/TextForm", typeof (TextForm));

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override unsafe global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Exposes the shared member table so base class machinery resolves methods against
			// this exact Java class.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			// Tells the runtime which Java class marks the boundary of this binding when
			// dispatching calls.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			// The managed counterpart of ThresholdClass; the two must describe the same type.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java object, for example the result of Build,
		/// without creating a new one; transfer decides who releases the reference.
		/// </summary>
		internal TextForm (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// <para>The builder class of the <see cref="T:Com.Telmelor.Balloon.TextForm" />. This class takes responsibility to build the style of the text field.</para>
		/// </summary>
		/// <java-name>
		/// com/telmelor/balloon/TextForm$Builder
		/// </java-name>
		[global::Android.Runtime.Register ("com/telmelor/balloon/TextForm$Builder", DoNotGenerateAcw=true)]
		public sealed partial class Builder : global::Java.Lang.Object {

			/// <summary>
			/// Raw handle of the Java builder class, read from the shared member table each time
			/// rather than cached separately.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// <para>The constructor of the inner builder class.</para>
			/// </summary>
			/// <java-name>
			/// &lt;init&gt;
			/// </java-name>
			[Register (".ctor", "(Landroid/content/Context;)V", "")]
			public unsafe Builder (global::Android.Content.Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Same guard as the outer constructor: an already bound peer must not be replaced
				// by a second Java object.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// One slot for the single Context argument; it must match the
					// "(Landroid/content/Context;)V" signature.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null context is forwarded to Java as a null reference without a managed
					// check.
					__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
					var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", this.GetType (), __args);
					// The creation result becomes this builder's own handle; the local reference
					// is consumed by the transfer.
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
				} finally {
					// Keeps the context alive until the Java constructor has returned, since only
					// its handle was passed.
					global::System.GC.KeepAlive (context);
				}
			}

			/// <summary>
			/// <para>The application context.</para>
			/// </summary>
			/// <java-name>
			/// getContext
			/// </java-name>
			public unsafe global::Android.Content.Context? Context {
				[Register ("getContext", "()Landroid/content/Context;", "")]
				get {
					// Returns whatever context the Java builder holds; it may be null on the
					// managed side.
					return global::Java.Lang.Object.GetObject<global::Android.Content.Context> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getContext.()Landroid/content/Context;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// <para>Whether to include font padding.</para>
			/// </summary>
			/// <java-name>
			/// getIncludeFontPadding
			/// </java-name>
			public unsafe bool IncludeFontPadding {
				[Register ("getIncludeFontPadding", "()Z", "")]
				get {
					return _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("getIncludeFontPadding.()Z", this, null);
				}
			}

			/// <summary>
			/// <para>The <see cref="T:Android.Text.Method.IMovementMethod" /> used for the balloon's text field.</para>
			/// </summary>
			/// <java-name>
			/// getMovementMethod
			/// </java-name>
			public unsafe global::Android.Text.Method.IMovementMethod? MovementMethod {
				[Register ("getMovementMethod", "()Landroid/text/method/MovementMethod;", "")]
				get {
					// Returns the movement method currently stored in the builder, or null when
					// none was set.
					return global::Java.Lang.Object.GetObject<global::Android.Text.Method.IMovementMethod> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getMovementMethod.()Landroid/text/method/MovementMethod;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// <para>The CharSequence text contents for the balloon's text field.</para>
			/// </summary>
			/// <java-name>
			/// getText
			/// </java-name>
			public unsafe global::Java.Lang.ICharSequence? TextFormatted {
				[Register ("getText", "()Ljava/lang/CharSequence;", "")]
				get {
					return global::Java.Lang.Object.GetObject<global::Java.Lang.ICharSequence> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getText.()Ljava/lang/CharSequence;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Plain string view of the builder's text; null when unset, and any spans are lost in
			/// the conversion.
			/// </summary>
			public string? Text {
				get {
					return TextFormatted?.ToString ();
				}
			}

			/// <summary>
			/// <para>The text color for the balloon's text field.</para>
			/// </summary>
			/// <java-name>
			/// getTextColor
			/// </java-name>
			public unsafe int TextColor {
				[Register ("getTextColor", "()I", "")]
				get {
					return _members.InstanceMethods.InvokeNonvirtualInt32Method ("getTextColor.()I", this, null);
				}
			}

			/// <summary>
			/// <para>The gravity for the balloon's text field.</para>
			/// </summary>
			/// <java-name>
			/// getTextGravity
			/// </java-name>
			public unsafe int TextGravity {
				[Register ("getTextGravity", "()I", "")]
				get {
					return _members.InstanceMethods.InvokeNonvirtualInt32Method ("getTextGravity.()I", this, null);
				}
			}

			/// <summary>
			/// <para>Option to enable html in the text field.</para>
			/// </summary>
			/// <java-name>
			/// getTextIsHtml
			/// </java-name>
			public unsafe bool TextIsHtml {
				[Register ("getTextIsHtml", "()Z", "")]
				get {
					return _members.InstanceMethods.InvokeNonvirtualBooleanMethod ("getTextIsHtml.()Z", this, null);
				}
			}

			/// <summary>
			/// <para>Letter spacing for the text. This value will be space between letters.</para>
			/// </summary>
			/// <java-name>
			/// getTextLetterSpacing
			/// </java-name>
			public unsafe global::Java.Lang.Float? TextLetterSpacing {
				[Register ("getTextLetterSpacing", "()Ljava/lang/Float;", "")]
				get {
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Float> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getTextLetterSpacing.()Ljava/lang/Float;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// <para>Line spacing for the text. This value will be space between lines.</para>
			/// </summary>
			/// <java-name>
			/// getTextLineSpacing
			/// </java-name>
			public unsafe global::Java.Lang.Float? TextLineSpacing {
				[Register ("getTextLineSpacing", "()Ljava/lang/Float;", "")]
				get {
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Float> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getTextLineSpacing.()Ljava/lang/Float;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// <para>The size of text for the balloon's text field.</para>
			/// </summary>
			/// <java-name>
			/// getTextSize
			/// </java-name>
			public unsafe float TextSize {
				[Register ("getTextSize", "()F", "")]
				get {
					return _members.InstanceMethods.InvokeNonvirtualSingleMethod ("getTextSize.()F", this, null);
				}
			}

			/// <summary>
			/// <para>The typeface style integer for the balloon's text field.</para>
			/// </summary>
			/// <java-name>
			/// getTextTypeface
			/// </java-name>
			public unsafe int TextTypeface {
				// This getter returns an int style value, unlike TextForm.TextTypeface, which
				// returns a Typeface object; the builder keeps both forms and TextTypefaceObject
				// holds the object.
				[Register ("getTextTypeface", "()I", "")]
				get {
					return _members.InstanceMethods.InvokeNonvirtualInt32Method ("getTextTypeface.()I", this, null);
				}
			}

			/// <summary>
			/// <para>the <see cref="T:Android.Graphics.Typeface" /> object for the balloon's text field.</para>
			/// </summary>
			/// <java-name>
			/// getTextTypefaceObject
			/// </java-name>
			public unsafe global::Android.Graphics.Typeface? TextTypefaceObject {
				[Register ("getTextTypefaceObject", "()Landroid/graphics/Typeface;", "")]
				get {
					// Null when the font was only given as an int style or not given at all.
					return global::Java.Lang.Object.GetObject<global::Android.Graphics.Typeface> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getTextTypefaceObject.()Landroid/graphics/Typeface;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// <para>Creates the <see cref="T:Com.Telmelor.Balloon.TextForm" /> with the <see cref="T:Com.Telmelor.Balloon.TextForm.Builder" />.</para>
			/// </summary>
			/// <returns>
			/// <para>a <see cref="T:Com.Telmelor.Balloon.TextForm" />.</para>
			/// </returns>
			/// <java-name>
			/// build
			/// </java-name>
			[Register ("build", "()Lcom/telmelor/balloon/TextForm;", "")]
			public unsafe global::Com.Telmelor.Balloon.TextForm Build ()
			{
				// The result is marked non-null with the ! operator, so a null return from Java
				// would surface only later as a null reference.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.TextForm> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("build.()Lcom/telmelor/balloon/TextForm;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
			}

			/// <summary>
			/// <para>The function for the balloon's text field. Function sets whether to include font padding for the balloon's text field.</para>
			/// </summary>
			/// <returns>
			/// <para>a <see cref="T:Com.Telmelor.Balloon.TextForm.Builder" />.</para>
			/// </returns>
			/// <java-name>
			/// setIncludeFontPadding
			/// </java-name>
			[Register ("setIncludeFontPadding", "(Z)Lcom/telmelor/balloon/TextForm$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.TextForm.Builder SetIncludeFontPadding (bool value)
			{
				// Each setter returns the Java builder itself, wrapped again, so calls can be
				// chained; the wrapper may be a reused managed instance.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				// Because the returned reference is resolved through GetObject, chaining does not
				// create a new Java builder per call.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.TextForm.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("setIncludeFontPadding.(Z)Lcom/telmelor/balloon/TextForm$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef)!;
			}

			/// <summary>
			/// <para>The function for the balloon's text field. Function sets the movement method of the text field.</para>
			/// </summary>
			/// <returns>
			/// <para>a <see cref="T:Com.Telmelor.Balloon.TextForm.Builder" />.</para>
			/// </returns>
			/// <java-name>
			/// setMovementMethod
			/// </java-name>
			[Register ("setMovementMethod", "(Landroid/text/method/MovementMethod;)Lcom/telmelor/balloon/TextForm$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.TextForm.Builder SetMovementMethod (global::Android.Text.Method.IMovementMethod? value)
			{
				// The try block exists so the argument stays alive even if the Java call throws.
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Null clears or skips the movement method on the Java side; it is passed
					// through as a null reference.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("setMovementMethod.(Landroid/text/method/MovementMethod;)Lcom/telmelor/balloon/TextForm$Builder;", this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.TextForm.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
					// Prevents the movement method from being collected while only its raw handle
					// sits in the argument array.
					global::System.GC.KeepAlive (value);
				}
			}

			/// <summary>
			/// <para>The function for the balloon's text field. Function sets the text contents.</para>
			/// </summary>
			/// <returns>
			/// <para>a <see cref="T:Com.Telmelor.Balloon.TextForm.Builder" />.</para>
			/// </returns>
			/// <java-name>
			/// setText
			/// </java-name>
			[Register ("setText", "(Ljava/lang/CharSequence;)Lcom/telmelor/balloon/TextForm$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.TextForm.Builder SetText (global::Java.Lang.ICharSequence? value)
			{
				// Creates a fresh local JNI reference for the text, which this method owns and
				// must delete itself.
				IntPtr native_value = global::Android.Runtime.CharSequence.ToLocalJniHandle (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("setText.(Ljava/lang/CharSequence;)Lcom/telmelor/balloon/TextForm$Builder;", this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.TextForm.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
					// Releases the local reference made above; without it, repeated calls from a
					// long-running native frame would fill the local reference table.
					JNIEnv.DeleteLocalRef (native_value);
					// The managed text object must outlive the call even though a separate local
					// reference was passed.
					global::System.GC.KeepAlive (value);
				}
			}

			/// <summary>
			/// Convenience overload that wraps a managed string as a Java String; null is forwarded
			/// as null text.
			/// </summary>
			public Builder SetText (string? value)
			{
				var jls_value  = value == null ? null : new Java.Lang.String (value);
				var __ret       = this.SetText (jls_value);
				// The temporary Java string is released right after the call; the Java builder
				// keeps its own reference to the text if it stores it.
				jls_value?.Dispose ();
				return __ret;
			}

			/// <summary>
			/// <para>The function for the balloon's text field. Function sets the color of the text.</para>
			/// </summary>
			/// <returns>
			/// <para>a <see cref="T:Com.Telmelor.Balloon.TextForm.Builder" />.</para>
			/// </returns>
			/// <java-name>
			/// setTextColor
			/// </java-name>
			[Register ("setTextColor", "(I)Lcom/telmelor/balloon/TextForm$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.TextForm.Builder SetTextColor (int value)
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				// The int is passed as is, so it must already be a packed colour value, not a
				// resource id; use SetTextColorResource for ids.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.TextForm.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("setTextColor.(I)Lcom/telmelor/balloon/TextForm$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef)!;
			}

			/// <summary>
			/// <para>The function for the balloon's text field. Function sets the resource of text color.</para>
			/// </summary>
			/// <returns>
			/// <para>a <see cref="T:Com.Telmelor.Balloon.TextForm.Builder" />.</para>
			/// </returns>
			/// <java-name>
			/// setTextColorResource
			/// </java-name>
			[Register ("setTextColorResource", "(I)Lcom/telmelor/balloon/TextForm$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.TextForm.Builder SetTextColorResource (int value)
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				// Takes a resource id that the Java builder resolves; passing a packed colour here
				// would be looked up as an id instead.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.TextForm.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("setTextColorResource.(I)Lcom/telmelor/balloon/TextForm$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef)!;
			}

			/// <summary>
			/// <para>The function for the balloon's text field. Function sets the gravity for text field.</para>
			/// </summary>
			/// <returns>
			/// <para>a <see cref="T:Com.Telmelor.Balloon.TextForm.Builder" />.</para>
			/// </returns>
			/// <java-name>
			/// setTextGravity
			/// </java-name>
			[Register ("setTextGravity", "(I)Lcom/telmelor/balloon/TextForm$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.TextForm.Builder SetTextGravity (int value)
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.TextForm.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("setTextGravity.(I)Lcom/telmelor/balloon/TextForm$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef)!;
			}

			/// <summary>
			/// <para>The function for the balloon's text field. Function sets using html words.</para>
			/// </summary>
			/// <returns>
			/// <para>a <see cref="T:Com.Telmelor.Balloon.TextForm.Builder" />.</para>
			/// </returns>
			/// <java-name>
			/// setTextIsHtml
			/// </java-name>
			[Register ("setTextIsHtml", "(Z)Lcom/telmelor/balloon/TextForm$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.TextForm.Builder SetTextIsHtml (bool value)
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				// Only the flag is stored here; how the text is interpreted depends on the Java
				// side when the popup is shown.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.TextForm.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("setTextIsHtml.(Z)Lcom/telmelor/balloon/TextForm$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef)!;
			}

			/// <summary>
			/// <para>The function for the balloon's text field. Function sets the letter spacing for a text field.</para>
			/// </summary>
			/// <returns>
			/// <para>a <see cref="T:Com.Telmelor.Balloon.TextForm.Builder" />.</para>
			/// </returns>
			/// <java-name>
			/// setTextLetterSpacing
			/// </java-name>
			[Register ("setTextLetterSpacing", "(Ljava/lang/Float;)Lcom/telmelor/balloon/TextForm$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.TextForm.Builder SetTextLetterSpacing (global::Java.Lang.Float? value)
			{
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null Float is sent as a null reference, leaving the spacing unset rather
					// than zero.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("setTextLetterSpacing.(Ljava/lang/Float;)Lcom/telmelor/balloon/TextForm$Builder;", this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.TextForm.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
					// Keeps the boxed Float alive for the duration of the call.
					global::System.GC.KeepAlive (value);
				}
			}

			/// <summary>
			/// <para>The function for the balloon's text field. Function sets the resource of the text field letter spacing.</para>
			/// </summary>
			/// <returns>
			/// <para>a <see cref="T:Com.Telmelor.Balloon.TextForm.Builder" />.</para>
			/// </returns>
			/// <java-name>
			/// setTextLetterSpacingResource
			/// </java-name>
			[Register ("setTextLetterSpacingResource", "(I)Lcom/telmelor/balloon/TextForm$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.TextForm.Builder SetTextLetterSpacingResource (int value)
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				// The argument is a resource id, not a spacing amount; the Java builder resolves
				// it.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.TextForm.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("setTextLetterSpacingResource.(I)Lcom/telmelor/balloon/TextForm$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef)!;
			}

			/// <summary>
			/// <para>The function for the balloon's text field. Function sets the line spacing for a text field.</para>
			/// </summary>
			/// <returns>
			/// <para>a <see cref="T:Com.Telmelor.Balloon.TextForm.Builder" />.</para>
			/// </returns>
			/// <java-name>
			/// setTextLineSpacing
			/// </java-name>
			[Register ("setTextLineSpacing", "(Ljava/lang/Float;)Lcom/telmelor/balloon/TextForm$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.TextForm.Builder SetTextLineSpacing (global::Java.Lang.Float? value)
			{
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Null is forwarded as a null reference so line spacing stays unset.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("setTextLineSpacing.(Ljava/lang/Float;)Lcom/telmelor/balloon/TextForm$Builder;", this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.TextForm.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}

			/// <summary>
			/// <para>The function for the balloon's text field. Function sets the resource of the text field line spacing.</para>
			/// </summary>
			/// <returns>
			/// <para>a <see cref="T:Com.Telmelor.Balloon.TextForm.Builder" />.</para>
			/// </returns>
			/// <java-name>
			/// setTextLineSpacingResource
			/// </java-name>
			[Register ("setTextLineSpacingResource", "(I)Lcom/telmelor/balloon/TextForm$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.TextForm.Builder SetTextLineSpacingResource (int value)
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				// Takes a resource id for the line spacing, resolved on the Java side.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.TextForm.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("setTextLineSpacingResource.(I)Lcom/telmelor/balloon/TextForm$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef)!;
			}

			/// <summary>
			/// <para>The function for the balloon's text field. Function sets the resource of text.</para>
			/// </summary>
			/// <returns>
			/// <para>a <see cref="T:Com.Telmelor.Balloon.TextForm.Builder" />.</para>
			/// </returns>
			/// <java-name>
			/// setTextResource
			/// </java-name>
			[Register ("setTextResource", "(I)Lcom/telmelor/balloon/TextForm$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.TextForm.Builder SetTextResource (int value)
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				// Sets text from a string resource id; it shares the same text field as SetText,
				// so whichever call comes last decides the content.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.TextForm.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("setTextResource.(I)Lcom/telmelor/balloon/TextForm$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef)!;
			}

			/// <summary>
			/// <para>The function for the balloon's text field. Function sets the size of text.</para>
			/// </summary>
			/// <returns>
			/// <para>a <see cref="T:Com.Telmelor.Balloon.TextForm.Builder" />.</para>
			/// </returns>
			/// <java-name>
			/// setTextSize
			/// </java-name>
			[Register ("setTextSize", "(F)Lcom/telmelor/balloon/TextForm$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.TextForm.Builder SetTextSize (float value)
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				// The float is forwarded unchanged; any unit handling is left to the Java side.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.TextForm.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("setTextSize.(F)Lcom/telmelor/balloon/TextForm$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef)!;
			}

			/// <summary>
			/// <para>The function for the balloon's text field. Function sets the resource of text size.</para>
			/// </summary>
			/// <returns>
			/// <para>a <see cref="T:Com.Telmelor.Balloon.TextForm.Builder" />.</para>
			/// </returns>
			/// <java-name>
			/// setTextSizeResource
			/// </java-name>
			[Register ("setTextSizeResource", "(I)Lcom/telmelor/balloon/TextForm$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.TextForm.Builder SetTextSizeResource (int value)
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				// Resource id variant of SetTextSize; it targets the same setting, so the later of
				// the two calls decides.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.TextForm.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("setTextSizeResource.(I)Lcom/telmelor/balloon/TextForm$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef)!;
			}

			/// <summary>
			/// <para>The function for the balloon's text field. Function sets the font of text using typeface object.</para>
			/// </summary>
			/// <returns>
			/// <para>a <see cref="T:Com.Telmelor.Balloon.TextForm.Builder" />.</para>
			/// </returns>
			/// <java-name>
			/// setTextTypeface
			/// </java-name>
			[Register ("setTextTypeface", "(Landroid/graphics/Typeface;)Lcom/telmelor/balloon/TextForm$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.TextForm.Builder SetTextTypeface (global::Android.Graphics.Typeface? value)
			{
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null typeface is passed as a null reference to Java.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("setTextTypeface.(Landroid/graphics/Typeface;)Lcom/telmelor/balloon/TextForm$Builder;", this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.TextForm.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
					// Keeps the Typeface wrapper alive until the Java call returns.
					global::System.GC.KeepAlive (value);
				}
			}

			/// <summary>
			/// <para>The function for the balloon's text field. Function sets the font of text using typeface integer such as typeface normal, bold, sans, or monospace.</para>
			/// </summary>
			/// <returns>
			/// <para>a <see cref="T:Com.Telmelor.Balloon.TextForm.Builder" />.</para>
			/// </returns>
			/// <java-name>
			/// setTextTypeface
			/// </java-name>
			[Register ("setTextTypeface", "(I)Lcom/telmelor/balloon/TextForm$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.TextForm.Builder SetTextTypeface (int value)
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				// Overload taking an int style value; the Java builder keeps it separately from
				// the Typeface object set by the other overload.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.TextForm.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("setTextTypeface.(I)Lcom/telmelor/balloon/TextForm$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef)!;
			}

			/// <summary>
			/// The nested class uses the JVM name with "$" for the inner class; writing it with "."
			/// would fail the lookup.
			/// </summary>
			private static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/TextForm$Builder", typeof (Builder));

			[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			public override unsafe global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Lets the runtime wrap builders returned from the chained setters without making new
			/// Java objects.
			/// </summary>
			internal Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}
	}
}
