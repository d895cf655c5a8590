using Android.Runtime;

namespace Com.Telmelor.Balloon
{

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='AwaitBalloonsDsl']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/AwaitBalloonsDsl", "", "Com.Telmelor.Balloon.IAwaitBalloonsDslInvoker")]
	public interface IAwaitBalloonsDsl : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		/// <summary>
		/// The getter and setter of this property are registered separately, against the Java
		/// methods "getDismissSequentially" with signature "()Z" and "setDismissSequentially" with
		/// signature "(Z)V". So every read and every write crosses into the Java object rather than
		/// touching a .NET field, and no value is cached on this side. The JNI signatures have to
		/// match the Java methods exactly. If the property type is changed from bool, or the Java
		/// names or signatures in the Register attributes are edited, the runtime will not find the
		/// Java methods. Each handler string names a method on
		/// Com.Telmelor.Balloon.IAwaitBalloonsDslInvoker in the TalreRen.Binding.Android.Balloon
		/// assembly, so renaming that type, its handler methods or the assembly breaks the link for
		/// Java callers and for managed implementations of this interface. The property keeps the
		/// Java pair of accessors together as one bool, so a managed class implementing
		/// IAwaitBalloonsDsl has to supply both get and set.
		/// </summary>
		bool DismissSequentially {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='AwaitBalloonsDsl']/method[@name='getDismissSequentially' and count(parameter)=0]"
			[Register ("getDismissSequentially", "()Z", "GetGetDismissSequentiallyHandler:Com.Telmelor.Balloon.IAwaitBalloonsDslInvoker, TalreRen.Binding.Android.Balloon")]
			get;
// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='AwaitBalloonsDsl']/method[@name='setDismissSequentially' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setDismissSequentially", "(Z)V", "GetSetDismissSequentially_ZHandler:Com.Telmelor.Balloon.IAwaitBalloonsDslInvoker, TalreRen.Binding.Android.Balloon")]
			set;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='AwaitBalloonsDsl']/method[@name='alignBottom' and count(parameter)=4 and parameter[1][@type='android.view.View'] and parameter[2][@type='com.telmelor.balloon.Balloon'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("alignBottom", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V", "GetAlignBottom_Landroid_view_View_Lcom_telmelor_balloon_Balloon_IIHandler:Com.Telmelor.Balloon.IAwaitBalloonsDslInvoker, TalreRen.Binding.Android.Balloon")]
		void AlignBottom (global::Android.Views.View? p0, global::Com.Telmelor.Balloon.Balloon? balloon, int xOff, int yOff);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='AwaitBalloonsDsl']/method[@name='alignBottom' and count(parameter)=4 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("alignBottom", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)V", "GetAlignBottom_Lcom_telmelor_balloon_Balloon_Landroid_view_View_IIHandler:Com.Telmelor.Balloon.IAwaitBalloonsDslInvoker, TalreRen.Binding.Android.Balloon")]
		void AlignBottom (global::Com.Telmelor.Balloon.Balloon? p0, global::Android.Views.View? anchor, int xOff, int yOff);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='AwaitBalloonsDsl']/method[@name='alignEnd' and count(parameter)=4 and parameter[1][@type='android.view.View'] and parameter[2][@type='com.telmelor.balloon.Balloon'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("alignEnd", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V", "GetAlignEnd_Landroid_view_View_Lcom_telmelor_balloon_Balloon_IIHandler:Com.Telmelor.Balloon.IAwaitBalloonsDslInvoker, TalreRen.Binding.Android.Balloon")]
		void AlignEnd (global::Android.Views.View? p0, global::Com.Telmelor.Balloon.Balloon? balloon, int xOff, int yOff);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='AwaitBalloonsDsl']/method[@name='alignEnd' and count(parameter)=4 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("alignEnd", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)V", "GetAlignEnd_Lcom_telmelor_balloon_Balloon_Landroid_view_View_IIHandler:Com.Telmelor.Balloon.IAwaitBalloonsDslInvoker, TalreRen.Binding.Android.Balloon")]
		void AlignEnd (global::Com.Telmelor.Balloon.Balloon? p0, global::Android.Views.View? anchor, int xOff, int yOff);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='AwaitBalloonsDsl']/method[@name='alignStart' and count(parameter)=4 and parameter[1][@type='android.view.View'] and parameter[2][@type='com.telmelor.balloon.Balloon'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("alignStart", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V", "GetAlignStart_Landroid_view_View_Lcom_telmelor_balloon_Balloon_IIHandler:Com.Telmelor.Balloon.IAwaitBalloonsDslInvoker, TalreRen.Binding.Android.Balloon")]
		void AlignStart (global::Android.Views.View? p0, global::Com.Telmelor.Balloon.Balloon? balloon, int xOff, int yOff);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='AwaitBalloonsDsl']/method[@name='alignStart' and count(parameter)=4 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("alignStart", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)V", "GetAlignStart_Lcom_telmelor_balloon_Balloon_Landroid_view_View_IIHandler:Com.Telmelor.Balloon.IAwaitBalloonsDslInvoker, TalreRen.Binding.Android.Balloon")]
		void AlignStart (global::Com.Telmelor.Balloon.Balloon? p0, global::Android.Views.View? anchor, int xOff, int yOff);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='AwaitBalloonsDsl']/method[@name='alignTop' and count(parameter)=4 and parameter[1][@type='android.view.View'] and parameter[2][@type='com.telmelor.balloon.Balloon'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("alignTop", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V", "GetAlignTop_Landroid_view_View_Lcom_telmelor_balloon_Balloon_IIHandler:Com.Telmelor.Balloon.IAwaitBalloonsDslInvoker, TalreRen.Binding.Android.Balloon")]
		void AlignTop (global::Android.Views.View? p0, global::Com.Telmelor.Balloon.Balloon? balloon, int xOff, int yOff);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='AwaitBalloonsDsl']/method[@name='alignTop' and count(parameter)=4 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("alignTop", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)V", "GetAlignTop_Lcom_telmelor_balloon_Balloon_Landroid_view_View_IIHandler:Com.Telmelor.Balloon.IAwaitBalloonsDslInvoker, TalreRen.Binding.Android.Balloon")]
		void AlignTop (global::Com.Telmelor.Balloon.Balloon? p0, global::Android.Views.View? anchor, int xOff, int yOff);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='AwaitBalloonsDsl']/method[@name='asDropDown' and count(parameter)=4 and parameter[1][@type='android.view.View'] and parameter[2][@type='com.telmelor.balloon.Balloon'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("asDropDown", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V", "GetAsDropDown_Landroid_view_View_Lcom_telmelor_balloon_Balloon_IIHandler:Com.Telmelor.Balloon.IAwaitBalloonsDslInvoker, TalreRen.Binding.Android.Balloon")]
		void AsDropDown (global::Android.Views.View? p0, global::Com.Telmelor.Balloon.Balloon? balloon, int xOff, int yOff);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='AwaitBalloonsDsl']/method[@name='asDropDown' and count(parameter)=4 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("asDropDown", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)V", "GetAsDropDown_Lcom_telmelor_balloon_Balloon_Landroid_view_View_IIHandler:Com.Telmelor.Balloon.IAwaitBalloonsDslInvoker, TalreRen.Binding.Android.Balloon")]
		void AsDropDown (global::Com.Telmelor.Balloon.Balloon? p0, global::Android.Views.View? anchor, int xOff, int yOff);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='AwaitBalloonsDsl']/method[@name='atCenter' and count(parameter)=5 and parameter[1][@type='android.view.View'] and parameter[2][@type='com.telmelor.balloon.Balloon'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='com.telmelor.balloon.BalloonCenterAlign']]"
		[Register ("atCenter", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;IILcom/telmelor/balloon/BalloonCenterAlign;)V", "GetAtCenter_Landroid_view_View_Lcom_telmelor_balloon_Balloon_IILcom_telmelor_balloon_BalloonCenterAlign_Handler:Com.Telmelor.Balloon.IAwaitBalloonsDslInvoker, TalreRen.Binding.Android.Balloon")]
		void AtCenter (global::Android.Views.View? p0, global::Com.Telmelor.Balloon.Balloon? balloon, int xOff, int yOff, global::Com.Telmelor.Balloon.BalloonCenterAlign? centerAlign);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='AwaitBalloonsDsl']/method[@name='atCenter' and count(parameter)=5 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='com.telmelor.balloon.BalloonCenterAlign']]"
		[Register ("atCenter", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;IILcom/telmelor/balloon/BalloonCenterAlign;)V", "GetAtCenter_Lcom_telmelor_balloon_Balloon_Landroid_view_View_IILcom_telmelor_balloon_BalloonCenterAlign_Handler:Com.Telmelor.Balloon.IAwaitBalloonsDslInvoker, TalreRen.Binding.Android.Balloon")]
		void AtCenter (global::Com.Telmelor.Balloon.Balloon? p0, global::Android.Views.View? anchor, int xOff, int yOff, global::Com.Telmelor.Balloon.BalloonCenterAlign? centerAlign);

	}


	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='OnBalloonClickListener']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/OnBalloonClickListener", "", "Com.Telmelor.Balloon.IOnBalloonClickListenerInvoker")]
	public interface IOnBalloonClickListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='OnBalloonClickListener']/method[@name='onBalloonClick' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[Register ("onBalloonClick", "(Landroid/view/View;)V", "GetOnBalloonClick_Landroid_view_View_Handler:Com.Telmelor.Balloon.IOnBalloonClickListenerInvoker, TalreRen.Binding.Android.Balloon")]
		void OnBalloonClick (global::Android.Views.View? view);

	}


	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='OnBalloonDismissListener']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/OnBalloonDismissListener", "", "Com.Telmelor.Balloon.IOnBalloonDismissListenerInvoker")]
	public interface IOnBalloonDismissListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='OnBalloonDismissListener']/method[@name='onBalloonDismiss' and count(parameter)=0]"
		[Register ("onBalloonDismiss", "()V", "GetOnBalloonDismissHandler:Com.Telmelor.Balloon.IOnBalloonDismissListenerInvoker, TalreRen.Binding.Android.Balloon")]
		void OnBalloonDismiss ();

	}


	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='OnBalloonInitializedListener']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/OnBalloonInitializedListener", "", "Com.Telmelor.Balloon.IOnBalloonInitializedListenerInvoker")]
	public interface IOnBalloonInitializedListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='OnBalloonInitializedListener']/method[@name='onBalloonInitialized' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[Register ("onBalloonInitialized", "(Landroid/view/View;)V", "GetOnBalloonInitialized_Landroid_view_View_Handler:Com.Telmelor.Balloon.IOnBalloonInitializedListenerInvoker, TalreRen.Binding.Android.Balloon")]
		void OnBalloonInitialized (global::Android.Views.View? contentView);

	}


	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='OnBalloonOutsideTouchListener']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/OnBalloonOutsideTouchListener", "", "Com.Telmelor.Balloon.IOnBalloonOutsideTouchListenerInvoker")]
	public interface IOnBalloonOutsideTouchListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='OnBalloonOutsideTouchListener']/method[@name='onBalloonOutsideTouch' and count(parameter)=2 and parameter[1][@type='android.view.View'] and parameter[2][@type='android.view.MotionEvent']]"
		[Register ("onBalloonOutsideTouch", "(Landroid/view/View;Landroid/view/MotionEvent;)V", "GetOnBalloonOutsideTouch_Landroid_view_View_Landroid_view_MotionEvent_Handler:Com.Telmelor.Balloon.IOnBalloonOutsideTouchListenerInvoker, TalreRen.Binding.Android.Balloon")]
		void OnBalloonOutsideTouch (global::Android.Views.View? view, global::Android.Views.MotionEvent? e);

	}


	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='OnBalloonOverlayClickListener']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/OnBalloonOverlayClickListener", "", "Com.Telmelor.Balloon.IOnBalloonOverlayClickListenerInvoker")]
	public interface IOnBalloonOverlayClickListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='OnBalloonOverlayClickListener']/method[@name='onBalloonOverlayClick' and count(parameter)=0]"
		[Register ("onBalloonOverlayClick", "()V", "GetOnBalloonOverlayClickHandler:Com.Telmelor.Balloon.IOnBalloonOverlayClickListenerInvoker, TalreRen.Binding.Android.Balloon")]
		void OnBalloonOverlayClick ();

	}
}
