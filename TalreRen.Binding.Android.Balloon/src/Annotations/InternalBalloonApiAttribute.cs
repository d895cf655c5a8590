/*
 * Marks managed code with the Java annotation named in AnnotationAttribute; the attribute carries
 * no data.
 */
using System;

namespace Com.Telmelor.Balloon.Annotations {
	// Metadata.xml XPath annotation reference: path="/api/package[@name='com.telmelor.balloon.annotations']/annotation[@name='InternalBalloonApi']"
	[global::Android.Runtime.AnnotationAttribute ("com.telmelor.balloon.annotations.InternalBalloonApi")]
	public class InternalBalloonApiAttribute : global::System.Attribute {
		public InternalBalloonApiAttribute ()
		{
		}
	}
}
