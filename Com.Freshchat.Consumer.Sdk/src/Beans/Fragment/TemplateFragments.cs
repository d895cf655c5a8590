/*
 * Managed wrapper classes that let .NET code create and use Java fragment objects through JNI.
 * Each class keeps a static JniPeerMembers table in _members, keyed by the Java class name, and
 * every constructor, property and plumbing override in that class reaches Java through it. A
 * public constructor creates a new Java object only when no handle is bound yet. The protected
 * (IntPtr, JniHandleOwnership) constructor wraps a Java object that already exists. Property
 * accessors call Java virtual methods by "name.signature" strings, and each Register attribute
 * names a handler getter whose n_ method lets Java call back into a managed subclass that
 * overrides the property.
 */
using Android.Runtime;
using Com.Freshchat.Consumer.Sdk.Beans.Fragment;
using Java.Interop;
using Java.Lang;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace Com.Freshchat.Consumer.Sdk.Beans.Fragment
{
  /// <summary>
  /// Wraps a Java carousel card with a string display order and three boolean flags, each read and
  /// written through a Java getter and setter pair.
  /// </summary>
  [global::Android.Runtime.Register("com/freshchat/consumer/sdk/beans/fragment/CarouselCardDefaultFragment", DoNotGenerateAcw = true)]
  public class CarouselCardDefaultFragment : global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.TemplateFragment
  {
    /// <summary>
    /// Cached callback delegates, one per Java accessor. Each stays null until its handler getter
    /// first runs, and is then reused for every later request.
    /// </summary>
    private static Delegate cb_getDisplayOrder;
    private static Delegate cb_setDisplayOrder_Ljava_lang_String_;
    private static Delegate cb_isMultiSelect;
    private static Delegate cb_setMultiSelect_Z;
    private static Delegate cb_isReadOnly;
    private static Delegate cb_setReadOnly_Z;
    private static Delegate cb_isSelected;
    private static Delegate cb_setSelected_Z;

    /// <summary>
    /// Returns the JNI class handle held in _members. The `new` modifier hides TemplateFragment's
    /// class_ref, so code that names this type gets this Java class, not the base one.
    /// </summary>
    internal static new IntPtr class_ref
    {
      get
      {
        return CarouselCardDefaultFragment._members.JniPeerType.PeerReference.Handle;
      }
    }

    /// <summary>
    /// Points the inherited Java.Lang.Object machinery at this class's member table instead of the
    /// base class's.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public override JniPeerMembers JniPeerMembers
    {
      get
      {
        return CarouselCardDefaultFragment._members;
      }
    }

    /// <summary>
    /// Reports this class's Java handle from _members, so the runtime compares call targets against
    /// this class rather than TemplateFragment.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected override IntPtr ThresholdClass
    {
      get
      {
        return CarouselCardDefaultFragment._members.JniPeerType.PeerReference.Handle;
      }
    }

    /// <summary>
    /// Managed counterpart of ThresholdClass, taken from the same member table.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected override global::System.Type ThresholdType
    {
      get
      {
        return CarouselCardDefaultFragment._members.ManagedPeerType;
      }
    }

    /// <summary>
    /// Wraps an existing Java object. The transfer value says whether this wrapper takes over the
    /// passed reference or leaves it with the caller.
    /// </summary>
    protected CarouselCardDefaultFragment(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
    {
    }

    /// <summary>
    /// The base call passes IntPtr.Zero, so no Java object exists yet when this body starts.
    /// </summary>
    [global::Android.Runtime.Register(".ctor", "()V", "")]
    public unsafe CarouselCardDefaultFragment()
      : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
    {
      // A nonzero handle means a Java object is already bound to this peer. Returning here avoids
      // creating a second Java object and orphaning the first.
      if (this.Handle != IntPtr.Zero)
        return;
      // Starts creating the Java object with the no-argument signature. Passing this.GetType()
      // lets a managed subclass be created as its own Java type instead of this exact class.
      JniObjectReference objectReference = CarouselCardDefaultFragment._members.InstanceMethods.StartCreateInstance("()V", this.GetType(), (JniArgumentValue*) null);
      // Binds the returned local reference to this wrapper. TransferLocalRef hands ownership to
      // the wrapper, so the caller must not free it.
      this.SetHandle(objectReference.Handle, JniHandleOwnership.TransferLocalRef);
      // Completes construction with the same signature and arguments. It runs after SetHandle so
      // that the Java object is already tied to this managed peer.
      CarouselCardDefaultFragment._members.InstanceMethods.FinishCreateInstance("()V", (IJavaPeerable) this, (JniArgumentValue*) null);
    }

    /// <summary>
    /// The getter's Register attribute names this method. The runtime calls it to obtain the native
    /// callback for a managed override of DisplayOrder, and the delegate is built once and then
    /// cached in cb_getDisplayOrder.
    /// </summary>
    private static Delegate GetGetDisplayOrderHandler()
    {
      if (CarouselCardDefaultFragment.cb_getDisplayOrder == null)
        CarouselCardDefaultFragment.cb_getDisplayOrder = JNINativeWrapper.CreateDelegate((Delegate) new _JniMarshal_PP_L(CarouselCardDefaultFragment.n_GetDisplayOrder));
      return CarouselCardDefaultFragment.cb_getDisplayOrder;
    }

    /// <summary>
    /// Called from Java. It finds the managed peer for native__this without taking the reference,
    /// which belongs to the JNI call, reads DisplayOrder, and returns the value as a new Java
    /// string reference.
    /// </summary>
    private static IntPtr n_GetDisplayOrder(IntPtr jnienv, IntPtr native__this)
    {
      return JNIEnv.NewString(global::Java.Lang.Object.GetObject<CarouselCardDefaultFragment>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).DisplayOrder);
    }

    /// <summary>
    /// Same lazy pattern as the getter handler, for setDisplayOrder.
    /// </summary>
    private static Delegate GetSetDisplayOrder_Ljava_lang_String_Handler()
    {
      if (CarouselCardDefaultFragment.cb_setDisplayOrder_Ljava_lang_String_ == null)
        CarouselCardDefaultFragment.cb_setDisplayOrder_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Delegate) new _JniMarshal_PPL_V(CarouselCardDefaultFragment.n_SetDisplayOrder_Ljava_lang_String_));
      return CarouselCardDefaultFragment.cb_setDisplayOrder_Ljava_lang_String_;
    }

    /// <summary>
    /// Called from Java with a Java string. Both handles use DoNotTransfer because the JNI caller
    /// still owns them.
    /// </summary>
    private static void n_SetDisplayOrder_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_displayOrder)
    {
      CarouselCardDefaultFragment @object = global::Java.Lang.Object.GetObject<CarouselCardDefaultFragment>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
      // Converts the Java string to a managed string before it is assigned, so the managed setter
      // never sees a raw handle.
      string @string = JNIEnv.GetString(native_displayOrder, JniHandleOwnership.DoNotTransfer);
      @object.DisplayOrder = @string;
    }

    /// <summary>
    /// Virtual in both worlds. Reading or writing goes through Java's virtual dispatch, so a
    /// Java-side override runs, and a managed override is reached from Java through the n_
    /// callbacks.
    /// </summary>
    public virtual unsafe string DisplayOrder
    {
      [Register("getDisplayOrder", "()Ljava/lang/String;", "GetGetDisplayOrderHandler")] get
      {
        // The Java call returns a local reference. TransferLocalRef lets GetString copy the text
        // and then free that reference.
        return JNIEnv.GetString(CarouselCardDefaultFragment._members.InstanceMethods.InvokeVirtualObjectMethod("getDisplayOrder.()Ljava/lang/String;", (IJavaPeerable) this, (JniArgumentValue*) null).Handle, JniHandleOwnership.TransferLocalRef);
      }
      [Register("setDisplayOrder", "(Ljava/lang/String;)V", "GetSetDisplayOrder_Ljava_lang_String_Handler")] set
      {
        // NewString creates a local reference that this setter owns. The finally block frees it
        // even if the Java call throws, so local references do not pile up over repeated sets.
        IntPtr num = JNIEnv.NewString(value);
        try
        {
          // One argument slot on the stack. The pointer is only valid for the Java call just
          // below, so it must not be kept after this block.
          JniArgumentValue* jniArgumentValuePtr = stackalloc JniArgumentValue[1];
          *jniArgumentValuePtr = new JniArgumentValue(num);
          CarouselCardDefaultFragment._members.InstanceMethods.InvokeVirtualVoidMethod("setDisplayOrder.(Ljava/lang/String;)V", (IJavaPeerable) this, jniArgumentValuePtr);
        }
        finally
        {
          JNIEnv.DeleteLocalRef(num);
        }
      }
    }

    /// <summary>
    /// Handler for isMultiSelect. It follows the same lazy, cached delegate pattern as the
    /// DisplayOrder handlers.
    /// </summary>
    private static Delegate GetIsMultiSelectHandler()
    {
      if (CarouselCardDefaultFragment.cb_isMultiSelect == null)
        CarouselCardDefaultFragment.cb_isMultiSelect = JNINativeWrapper.CreateDelegate((Delegate) new _JniMarshal_PP_Z(CarouselCardDefaultFragment.n_IsMultiSelect));
      return CarouselCardDefaultFragment.cb_isMultiSelect;
    }

    /// <summary>
    /// Called from Java. It returns the managed MultiSelect value of the peer found for
    /// native__this.
    /// </summary>
    private static bool n_IsMultiSelect(IntPtr jnienv, IntPtr native__this)
    {
      return global::Java.Lang.Object.GetObject<CarouselCardDefaultFragment>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).MultiSelect;
    }

    private static Delegate GetSetMultiSelect_ZHandler()
    {
      if (CarouselCardDefaultFragment.cb_setMultiSelect_Z == null)
        CarouselCardDefaultFragment.cb_setMultiSelect_Z = JNINativeWrapper.CreateDelegate((Delegate) new _JniMarshal_PPZ_V(CarouselCardDefaultFragment.n_SetMultiSelect_Z));
      return CarouselCardDefaultFragment.cb_setMultiSelect_Z;
    }

    /// <summary>
    /// Called from Java. It assigns the incoming boolean through the managed setter, so a managed
    /// override sees every Java-side set.
    /// </summary>
    private static void n_SetMultiSelect_Z(IntPtr jnienv, IntPtr native__this, bool multiSelect)
    {
      global::Java.Lang.Object.GetObject<CarouselCardDefaultFragment>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).MultiSelect = multiSelect;
    }

    /// <summary>
    /// A boolean crosses JNI by value, so unlike DisplayOrder there is no reference to create or
    /// free and no try/finally.
    /// </summary>
    public virtual unsafe bool MultiSelect
    {
      [Register("isMultiSelect", "()Z", "GetIsMultiSelectHandler")] get
      {
        return CarouselCardDefaultFragment._members.InstanceMethods.InvokeVirtualBooleanMethod("isMultiSelect.()Z", (IJavaPeerable) this, (JniArgumentValue*) null);
      }
      [Register("setMultiSelect", "(Z)V", "GetSetMultiSelect_ZHandler")] set
      {
        // One stack argument slot holds the boolean, and it is only valid during the call below.
        JniArgumentValue* jniArgumentValuePtr = stackalloc JniArgumentValue[1];
        *jniArgumentValuePtr = new JniArgumentValue(value);
        CarouselCardDefaultFragment._members.InstanceMethods.InvokeVirtualVoidMethod("setMultiSelect.(Z)V", (IJavaPeerable) this, jniArgumentValuePtr);
      }
    }

    /// <summary>
    /// Handler for isReadOnly, built once and cached in cb_isReadOnly.
    /// </summary>
    private static Delegate GetIsReadOnlyHandler()
    {
      if (CarouselCardDefaultFragment.cb_isReadOnly == null)
        CarouselCardDefaultFragment.cb_isReadOnly = JNINativeWrapper.CreateDelegate((Delegate) new _JniMarshal_PP_Z(CarouselCardDefaultFragment.n_IsReadOnly));
      return CarouselCardDefaultFragment.cb_isReadOnly;
    }

    /// <summary>
    /// Called from Java. It reads ReadOnly from the managed peer of native__this.
    /// </summary>
    private static bool n_IsReadOnly(IntPtr jnienv, IntPtr native__this)
    {
      return global::Java.Lang.Object.GetObject<CarouselCardDefaultFragment>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).ReadOnly;
    }

    private static Delegate GetSetReadOnly_ZHandler()
    {
      if (CarouselCardDefaultFragment.cb_setReadOnly_Z == null)
        CarouselCardDefaultFragment.cb_setReadOnly_Z = JNINativeWrapper.CreateDelegate((Delegate) new _JniMarshal_PPZ_V(CarouselCardDefaultFragment.n_SetReadOnly_Z));
      return CarouselCardDefaultFragment.cb_setReadOnly_Z;
    }

    /// <summary>
    /// Called from Java. It forwards the boolean to the managed ReadOnly setter.
    /// </summary>
    private static void n_SetReadOnly_Z(IntPtr jnienv, IntPtr native__this, bool readOnly)
    {
      global::Java.Lang.Object.GetObject<CarouselCardDefaultFragment>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).ReadOnly = readOnly;
    }

    /// <summary>
    /// Same by-value boolean pattern as MultiSelect, mapped to the Java methods isReadOnly and
    /// setReadOnly.
    /// </summary>
    public virtual unsafe bool ReadOnly
    {
      [Register("isReadOnly", "()Z", "GetIsReadOnlyHandler")] get
      {
        return CarouselCardDefaultFragment._members.InstanceMethods.InvokeVirtualBooleanMethod("isReadOnly.()Z", (IJavaPeerable) this, (JniArgumentValue*) null);
      }
      [Register("setReadOnly", "(Z)V", "GetSetReadOnly_ZHandler")] set
      {
        JniArgumentValue* jniArgumentValuePtr = stackalloc JniArgumentValue[1];
        *jniArgumentValuePtr = new JniArgumentValue(value);
        CarouselCardDefaultFragment._members.InstanceMethods.InvokeVirtualVoidMethod("setReadOnly.(Z)V", (IJavaPeerable) this, jniArgumentValuePtr);
      }
    }

    /// <summary>
    /// Handler for isSelected, built once and cached in cb_isSelected.
    /// </summary>
    private static Delegate GetIsSelectedHandler()
    {
      if (CarouselCardDefaultFragment.cb_isSelected == null)
        CarouselCardDefaultFragment.cb_isSelected = JNINativeWrapper.CreateDelegate((Delegate) new _JniMarshal_PP_Z(CarouselCardDefaultFragment.n_IsSelected));
      return CarouselCardDefaultFragment.cb_isSelected;
    }

    /// <summary>
    /// Called from Java. It reads Selected from the managed peer of native__this.
    /// </summary>
    private static bool n_IsSelected(IntPtr jnienv, IntPtr native__this)
    {
      return global::Java.Lang.Object.GetObject<CarouselCardDefaultFragment>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Selected;
    }

    private static Delegate GetSetSelected_ZHandler()
    {
      if (CarouselCardDefaultFragment.cb_setSelected_Z == null)
        CarouselCardDefaultFragment.cb_setSelected_Z = JNINativeWrapper.CreateDelegate((Delegate) new _JniMarshal_PPZ_V(CarouselCardDefaultFragment.n_SetSelected_Z));
      return CarouselCardDefaultFragment.cb_setSelected_Z;
    }

    /// <summary>
    /// Called from Java. It forwards the boolean to the managed Selected setter.
    /// </summary>
    private static void n_SetSelected_Z(IntPtr jnienv, IntPtr native__this, bool selected)
    {
      global::Java.Lang.Object.GetObject<CarouselCardDefaultFragment>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Selected = selected;
    }

    /// <summary>
    /// Same by-value boolean pattern, mapped to the Java methods isSelected and setSelected.
    /// </summary>
    public virtual unsafe bool Selected
    {
      [Register("isSelected", "()Z", "GetIsSelectedHandler")] get
      {
        return CarouselCardDefaultFragment._members.InstanceMethods.InvokeVirtualBooleanMethod("isSelected.()Z", (IJavaPeerable) this, (JniArgumentValue*) null);
      }
      [Register("setSelected", "(Z)V", "GetSetSelected_ZHandler")] set
      {
        JniArgumentValue* jniArgumentValuePtr = stackalloc JniArgumentValue[1];
        *jniArgumentValuePtr = new JniArgumentValue(value);
        CarouselCardDefaultFragment._members.InstanceMethods.InvokeVirtualVoidMethod("setSelected.(Z)V", (IJavaPeerable) this, jniArgumentValuePtr);
      }
    }

    /// <summary>
    /// Member table for this Java class. Every property and constructor above resolves its Java
    /// method by the "name.signature" string passed to this table, so a wrong string only fails at
    /// the moment of that call.
    /// </summary>
    private static readonly JniPeerMembers _members = new XAPeerMembers("com/freshchat/consumer/sdk/beans/fragment/CarouselCardDefaultFragment", typeof (CarouselCardDefaultFragment));
  }
}

namespace Com.Freshchat.Consumer.Sdk.Beans.Fragment
{
  /// <summary>
  /// Wraps a Java carousel template that adds no members of its own here. Only construction and
  /// peer plumbing are exposed, all routed through its own _members.
  /// </summary>
  [global::Android.Runtime.Register("com/freshchat/consumer/sdk/beans/fragment/CarouselFragment", DoNotGenerateAcw = true)]
  public class CarouselFragment : global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.TemplateFragment
  {
    /// <summary>
    /// Hides the base class_ref so that this type reports its own Java class handle.
    /// </summary>
    internal static new IntPtr class_ref
    {
      get
      {
        return CarouselFragment._members.JniPeerType.PeerReference.Handle;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public override JniPeerMembers JniPeerMembers
    {
      get
      {
        return CarouselFragment._members;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected override IntPtr ThresholdClass
    {
      get
      {
        return CarouselFragment._members.JniPeerType.PeerReference.Handle;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected override global::System.Type ThresholdType
    {
      get
      {
        return CarouselFragment._members.ManagedPeerType;
      }
    }

    /// <summary>
    /// Wraps an existing Java carousel object, with ownership of the reference decided by transfer.
    /// </summary>
    protected CarouselFragment(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
    {
    }

    [global::Android.Runtime.Register(".ctor", "()V", "")]
    public unsafe CarouselFragment()
      : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
    {
      // Skips creation when a Java object is already bound, as in the other no-argument
      // constructors.
      if (this.Handle != IntPtr.Zero)
        return;
      // Same three-step creation as CarouselCardDefaultFragment: start with the runtime type, bind
      // the handle, then finish.
      JniObjectReference objectReference = CarouselFragment._members.InstanceMethods.StartCreateInstance("()V", this.GetType(), (JniArgumentValue*) null);
      this.SetHandle(objectReference.Handle, JniHandleOwnership.TransferLocalRef);
      CarouselFragment._members.InstanceMethods.FinishCreateInstance("()V", (IJavaPeerable) this, (JniArgumentValue*) null);
    }

    /// <summary>
    /// Member table for the Java carousel class, used by every member above.
    /// </summary>
    private static readonly JniPeerMembers _members = new XAPeerMembers("com/freshchat/consumer/sdk/beans/fragment/CarouselFragment", typeof (CarouselFragment));
  }
}

namespace Com.Freshchat.Consumer.Sdk.Beans.Fragment
{
  /// <summary>
  /// Wraps a Java read-only carousel template. It exposes only construction and peer plumbing, with
  /// no properties of its own.
  /// </summary>
  [global::Android.Runtime.Register("com/freshchat/consumer/sdk/beans/fragment/CarouselReadOnlyFragment", DoNotGenerateAcw = true)]
  public class CarouselReadOnlyFragment : global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.TemplateFragment
  {
    internal static new IntPtr class_ref
    {
      get
      {
        return CarouselReadOnlyFragment._members.JniPeerType.PeerReference.Handle;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public override JniPeerMembers JniPeerMembers
    {
      get
      {
        return CarouselReadOnlyFragment._members;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected override IntPtr ThresholdClass
    {
      get
      {
        return CarouselReadOnlyFragment._members.JniPeerType.PeerReference.Handle;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected override global::System.Type ThresholdType
    {
      get
      {
        return CarouselReadOnlyFragment._members.ManagedPeerType;
      }
    }

    /// <summary>
    /// Wraps an existing Java read-only carousel object.
    /// </summary>
    protected CarouselReadOnlyFragment(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
    {
    }

    [global::Android.Runtime.Register(".ctor", "()V", "")]
    public unsafe CarouselReadOnlyFragment()
      : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
    {
      // Returns early when a handle is already bound, so no second Java object is created.
      if (this.Handle != IntPtr.Zero)
        return;
      // Creates the Java object for the runtime type. Binding the handle must come before
      // FinishCreateInstance.
      JniObjectReference objectReference = CarouselReadOnlyFragment._members.InstanceMethods.StartCreateInstance("()V", this.GetType(), (JniArgumentValue*) null);
      this.SetHandle(objectReference.Handle, JniHandleOwnership.TransferLocalRef);
      CarouselReadOnlyFragment._members.InstanceMethods.FinishCreateInstance("()V", (IJavaPeerable) this, (JniArgumentValue*) null);
    }

    /// <summary>
    /// Member table for the read-only carousel class.
    /// </summary>
    private static readonly JniPeerMembers _members = new XAPeerMembers("com/freshchat/consumer/sdk/beans/fragment/CarouselReadOnlyFragment", typeof (CarouselReadOnlyFragment));
  }
}

namespace Com.Freshchat.Consumer.Sdk.Beans.Fragment
{
  /// <summary>
  /// Wraps a Java fragment that holds a list of other message fragments. It derives from
  /// MessageFragment, unlike the template fragments in this file.
  /// </summary>
  [global::Android.Runtime.Register("com/freshchat/consumer/sdk/beans/fragment/CollectionFragment", DoNotGenerateAcw = true)]
  public class CollectionFragment : global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment
  {
    /// <summary>
    /// Cached callback for getFragments. It stays null until GetGetFragmentsHandler first runs.
    /// </summary>
    private static Delegate cb_getFragments;

    /// <summary>
    /// Hides MessageFragment's class_ref so that this type reports its own Java class handle.
    /// </summary>
    internal static new IntPtr class_ref
    {
      get
      {
        return CollectionFragment._members.JniPeerType.PeerReference.Handle;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public override JniPeerMembers JniPeerMembers
    {
      get
      {
        return CollectionFragment._members;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected override IntPtr ThresholdClass
    {
      get
      {
        return CollectionFragment._members.JniPeerType.PeerReference.Handle;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected override global::System.Type ThresholdType
    {
      get
      {
        return CollectionFragment._members.ManagedPeerType;
      }
    }

    /// <summary>
    /// Wraps an existing Java collection object.
    /// </summary>
    protected CollectionFragment(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
    {
    }

    [global::Android.Runtime.Register(".ctor", "()V", "")]
    public unsafe CollectionFragment()
      : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
    {
      // Returns early when a Java object is already bound.
      if (this.Handle != IntPtr.Zero)
        return;
      // Same three-step creation, using the no-argument Java constructor.
      JniObjectReference objectReference = CollectionFragment._members.InstanceMethods.StartCreateInstance("()V", this.GetType(), (JniArgumentValue*) null);
      this.SetHandle(objectReference.Handle, JniHandleOwnership.TransferLocalRef);
      CollectionFragment._members.InstanceMethods.FinishCreateInstance("()V", (IJavaPeerable) this, (JniArgumentValue*) null);
    }

    /// <summary>
    /// Named by the getter's Register attribute. The runtime uses it to call a managed override of
    /// Fragments from Java.
    /// </summary>
    private static Delegate GetGetFragmentsHandler()
    {
      if (CollectionFragment.cb_getFragments == null)
        CollectionFragment.cb_getFragments = JNINativeWrapper.CreateDelegate((Delegate) new _JniMarshal_PP_L(CollectionFragment.n_GetFragments));
      return CollectionFragment.cb_getFragments;
    }

    /// <summary>
    /// Called from Java. It reads the managed Fragments list and converts it to a Java list
    /// reference that is returned to the JNI caller.
    /// </summary>
    private static IntPtr n_GetFragments(IntPtr jnienv, IntPtr native__this)
    {
      return JavaList<MessageFragment>.ToLocalJniHandle(global::Java.Lang.Object.GetObject<CollectionFragment>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Fragments);
    }

    /// <summary>
    /// Read-only on the managed side: there is no setter, so the list can only be changed through
    /// the returned IList if the Java list allows it.
    /// </summary>
    public virtual unsafe IList<MessageFragment> Fragments
    {
      [Register("getFragments", "()Ljava/util/List;", "GetGetFragmentsHandler")] get
      {
        // Calls Java getFragments and wraps the returned java.util.List as IList<MessageFragment>.
        // TransferLocalRef gives the wrapper ownership of the local reference the call returned.
        return JavaList<MessageFragment>.FromJniHandle(CollectionFragment._members.InstanceMethods.InvokeVirtualObjectMethod("getFragments.()Ljava/util/List;", (IJavaPeerable) this, (JniArgumentValue*) null).Handle, JniHandleOwnership.TransferLocalRef);
      }
    }

    /// <summary>
    /// Member table for the collection class.
    /// </summary>
    private static readonly JniPeerMembers _members = new XAPeerMembers("com/freshchat/consumer/sdk/beans/fragment/CollectionFragment", typeof (CollectionFragment));
  }
}

namespace Com.Freshchat.Consumer.Sdk.Beans.Fragment
{
  /// <summary>
  /// Wraps a Java comment-feedback fragment. It derives from FeedbackFragment but creates its Java
  /// object through its own no-argument constructor, not FeedbackFragment's string constructor.
  /// </summary>
  [global::Android.Runtime.Register("com/freshchat/consumer/sdk/beans/fragment/CommentFeedbackFragment", DoNotGenerateAcw = true)]
  public class CommentFeedbackFragment : global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FeedbackFragment
  {
    internal static new IntPtr class_ref
    {
      get
      {
        return CommentFeedbackFragment._members.JniPeerType.PeerReference.Handle;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public override JniPeerMembers JniPeerMembers
    {
      get
      {
        return CommentFeedbackFragment._members;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected override IntPtr ThresholdClass
    {
      get
      {
        return CommentFeedbackFragment._members.JniPeerType.PeerReference.Handle;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected override global::System.Type ThresholdType
    {
      get
      {
        return CommentFeedbackFragment._members.ManagedPeerType;
      }
    }

    /// <summary>
    /// Wraps an existing Java comment-feedback object.
    /// </summary>
    protected CommentFeedbackFragment(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
    {
    }

    /// <summary>
    /// Calls the base wrapping constructor with IntPtr.Zero, so FeedbackFragment's string
    /// constructor never runs for this type.
    /// </summary>
    [global::Android.Runtime.Register(".ctor", "()V", "")]
    public unsafe CommentFeedbackFragment()
      : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
    {
      // Returns early when a handle is already bound.
      if (this.Handle != IntPtr.Zero)
        return;
      // Creates the Java object with "()V", so the Java class must provide a no-argument
      // constructor.
      JniObjectReference objectReference = CommentFeedbackFragment._members.InstanceMethods.StartCreateInstance("()V", this.GetType(), (JniArgumentValue*) null);
      this.SetHandle(objectReference.Handle, JniHandleOwnership.TransferLocalRef);
      CommentFeedbackFragment._members.InstanceMethods.FinishCreateInstance("()V", (IJavaPeerable) this, (JniArgumentValue*) null);
    }

    /// <summary>
    /// Member table for the comment-feedback class.
    /// </summary>
    private static readonly JniPeerMembers _members = new XAPeerMembers("com/freshchat/consumer/sdk/beans/fragment/CommentFeedbackFragment", typeof (CommentFeedbackFragment));
  }
}

namespace Com.Freshchat.Consumer.Sdk.Beans.Fragment
{
  /// <summary>
  /// Wraps a Java date template. It exposes only construction and peer plumbing.
  /// </summary>
  [global::Android.Runtime.Register("com/freshchat/consumer/sdk/beans/fragment/DateFragment", DoNotGenerateAcw = true)]
  public class DateFragment : global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.TemplateFragment
  {
    internal static new IntPtr class_ref
    {
      get
      {
        return DateFragment._members.JniPeerType.PeerReference.Handle;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public override JniPeerMembers JniPeerMembers
    {
      get
      {
        return DateFragment._members;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected override IntPtr ThresholdClass
    {
      get
      {
        return DateFragment._members.JniPeerType.PeerReference.Handle;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected override global::System.Type ThresholdType
    {
      get
      {
        return DateFragment._members.ManagedPeerType;
      }
    }

    /// <summary>
    /// Wraps an existing Java date object.
    /// </summary>
    protected DateFragment(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
    {
    }

    [global::Android.Runtime.Register(".ctor", "()V", "")]
    public unsafe DateFragment()
      : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
    {
      // Returns early when a Java object is already bound.
      if (this.Handle != IntPtr.Zero)
        return;
      // Same three-step creation: start with the runtime type, bind the local reference, finish.
      JniObjectReference objectReference = DateFragment._members.InstanceMethods.StartCreateInstance("()V", this.GetType(), (JniArgumentValue*) null);
      this.SetHandle(objectReference.Handle, JniHandleOwnership.TransferLocalRef);
      DateFragment._members.InstanceMethods.FinishCreateInstance("()V", (IJavaPeerable) this, (JniArgumentValue*) null);
    }

    /// <summary>
    /// Member table for the date class.
    /// </summary>
    private static readonly JniPeerMembers _members = new XAPeerMembers("com/freshchat/consumer/sdk/beans/fragment/DateFragment", typeof (DateFragment));
  }
}

namespace Com.Freshchat.Consumer.Sdk.Beans.Fragment
{
  /// <summary>
  /// Wraps a Java feedback template whose public constructor takes the template type as a string.
  /// Subclasses such as CommentFeedbackFragment bypass that constructor.
  /// </summary>
  [global::Android.Runtime.Register("com/freshchat/consumer/sdk/beans/fragment/FeedbackFragment", DoNotGenerateAcw = true)]
  public class FeedbackFragment : global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.TemplateFragment
  {
    internal static new IntPtr class_ref
    {
      get
      {
        return FeedbackFragment._members.JniPeerType.PeerReference.Handle;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public override JniPeerMembers JniPeerMembers
    {
      get
      {
        return FeedbackFragment._members;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected override IntPtr ThresholdClass
    {
      get
      {
        return FeedbackFragment._members.JniPeerType.PeerReference.Handle;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected override global::System.Type ThresholdType
    {
      get
      {
        return FeedbackFragment._members.ManagedPeerType;
      }
    }

    /// <summary>
    /// Wraps an existing Java feedback object, and is the constructor that subclasses chain to.
    /// </summary>
    protected FeedbackFragment(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
    {
    }

    /// <summary>
    /// The Java constructor signature takes one String, so the managed string must be converted
    /// before creation starts.
    /// </summary>
    [global::Android.Runtime.Register(".ctor", "(Ljava/lang/String;)V", "")]
    public unsafe FeedbackFragment(string templateType)
      : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
    {
      // Returns before creating the string reference when a Java object is already bound, so
      // nothing needs freeing in that case.
      if (this.Handle != IntPtr.Zero)
        return;
      // Creates a Java string local reference owned by this constructor. The finally block below
      // frees it.
      IntPtr num = JNIEnv.NewString(templateType);
      try
      {
        // One stack slot holds the string argument. Both StartCreateInstance and
        // FinishCreateInstance read it, so it must stay valid until both have returned.
        JniArgumentValue* jniArgumentValuePtr = stackalloc JniArgumentValue[1];
        *jniArgumentValuePtr = new JniArgumentValue(num);
        // Starts creation with the String signature and the same argument pointer that
        // FinishCreateInstance receives.
        JniObjectReference objectReference = FeedbackFragment._members.InstanceMethods.StartCreateInstance("(Ljava/lang/String;)V", this.GetType(), jniArgumentValuePtr);
        this.SetHandle(objectReference.Handle, JniHandleOwnership.TransferLocalRef);
        FeedbackFragment._members.InstanceMethods.FinishCreateInstance("(Ljava/lang/String;)V", (IJavaPeerable) this, jniArgumentValuePtr);
      }
      finally
      {
        // Frees the string reference only after FinishCreateInstance, because both creation steps
        // use it. It also runs if either step throws.
        JNIEnv.DeleteLocalRef(num);
      }
    }

    /// <summary>
    /// Member table for the feedback class. It resolves the String constructor and any inherited
    /// calls made on this type.
    /// </summary>
    private static readonly JniPeerMembers _members = new XAPeerMembers("com/freshchat/consumer/sdk/beans/fragment/FeedbackFragment", typeof (FeedbackFragment));
  }
}
