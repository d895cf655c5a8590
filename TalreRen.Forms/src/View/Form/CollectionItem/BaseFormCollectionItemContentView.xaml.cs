/*
 * Declares a reusable content view whose state lives entirely in bindable properties: title,
 * creator, dates, status text and colour, a thumbnail loader, linked counts, a completion
 * percentage and display settings. Each static BindableProperty field registers a name, value type
 * and default with Xamarin.Forms. The matching CLR property only forwards to GetValue and
 * SetValue, so data bindings and code assignments read and write the same store. No property has a
 * changed or validation callback, so nothing in this class reacts when a value changes.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamanimation;
using Xamarin.Forms;
using Xamarin.Forms.StyleSheets;
using Xamarin.Forms.Xaml;

using Presentation.ViewModel.Form.Summary;

namespace TalreRen.Forms.View.Form.CollectionItem
{
	public partial class BaseFormCollectionItemContentView : ContentView
	{
		/// <summary>
		/// The string passed to Create must equal the CLR property name, because XAML setters and
		/// bindings look properties up by that name. Renaming one without the other breaks them.
		/// The default is null, so a selection command is optional.
		/// </summary>
		public static readonly BindableProperty ItemSelectedCommandProperty = BindableProperty.Create("ItemSelectedCommand", typeof(ICommand), typeof(BaseFormCollectionItemContentView), default(ICommand));

		/// <summary>
		/// Registered as object with a null default, so any value can be stored for the command.
		/// This class never executes the command itself.
		/// </summary>
		public static readonly BindableProperty ItemSelectedCommandParameterProperty = BindableProperty.Create("ItemSelectedCommandParameter", typeof(object), typeof(BaseFormCollectionItemContentView), default(object));

		public static readonly BindableProperty TemplateTitleProperty = BindableProperty.Create("TemplateTitle", typeof(string), typeof(BaseFormCollectionItemContentView), default(string));

		public static readonly BindableProperty CreatedByProperty = BindableProperty.Create("CreatedBy", typeof(string), typeof(BaseFormCollectionItemContentView), default(string));

		public static readonly BindableProperty CreatedDateProperty = BindableProperty.Create("CreatedDate", typeof(string), typeof(BaseFormCollectionItemContentView), default(string));

		public static readonly BindableProperty ReceivedDateProperty = BindableProperty.Create("ReceivedDate", typeof(string), typeof(BaseFormCollectionItemContentView), default(string));

		public static readonly BindableProperty StatusLabelTitleProperty = BindableProperty.Create("StatusLabelTitle", typeof(string), typeof(BaseFormCollectionItemContentView), default(string));

		/// <summary>
		/// Registered as the Color struct. The getter unboxes the stored value, so the registered
		/// type and the cast must stay in step.
		/// </summary>
		public static readonly BindableProperty StatusLabelColorProperty = BindableProperty.Create("StatusLabelColor", typeof(Color), typeof(BaseFormCollectionItemContentView), default(Color));

		/// <summary>
		/// Stores a factory rather than a stream, so nothing is read until a caller invokes it.
		/// Each invocation yields a new Task. The default is null, meaning no loader is set.
		/// </summary>
		public static readonly BindableProperty ThumbnailAsyncImageLoaderProperty = BindableProperty.Create("ThumbnailAsyncImageLoader", typeof(Func<Task<Stream>>), typeof(BaseFormCollectionItemContentView), default(Func<Task<Stream>>));

		/// <summary>
		/// Counts default to 0. With no validation callback, any int is stored as given, including
		/// negative values.
		/// </summary>
		public static readonly BindableProperty LinkedDocumentCountProperty = BindableProperty.Create("LinkedDocumentCount", typeof(int), typeof(BaseFormCollectionItemContentView), default(int));

		public static readonly BindableProperty LinkedItemCountProperty = BindableProperty.Create("LinkedItemCount", typeof(int), typeof(BaseFormCollectionItemContentView), default(int));

		/// <summary>
		/// Nullable, so the null default stays distinct from an actual value of 0.
		/// </summary>
		public static readonly BindableProperty PercentageCompleteProperty = BindableProperty.Create("PercentageComplete", typeof(double?), typeof(BaseFormCollectionItemContentView), default(double?));

		/// <summary>
		/// Defaults to false and is kept separate from PercentageComplete, so each of the two can
		/// be set without touching the other.
		/// </summary>
		public static readonly BindableProperty PercentageCompleteIsLoadingProperty = BindableProperty.Create("PercentageCompleteIsLoading", typeof(bool), typeof(BaseFormCollectionItemContentView), default(bool));

		/// <summary>
		/// Typed as an interface with a null default, so any implementation can be bound here.
		/// </summary>
		public static readonly BindableProperty FormDisplaySettingsProperty = BindableProperty.Create("FormDisplaySettings", typeof(IFormDisplaySettings), typeof(BaseFormCollectionItemContentView), default(IFormDisplaySettings));

		public BaseFormCollectionItemContentView()
		{
			// Loads the XAML half of this partial class. Named elements from that markup exist
			// only after this call returns.
			InitializeComponent();
		}

		public ICommand ItemSelectedCommand
		{
			get
			{
				// Returns null when nothing has been set or bound.
				return (ICommand)GetValue(ItemSelectedCommandProperty);
			}
			set
			{
				SetValue(ItemSelectedCommandProperty, value);
			}
		}

		public object ItemSelectedCommandParameter
		{
			get
			{
				return GetValue(ItemSelectedCommandParameterProperty);
			}
			set
			{
				SetValue(ItemSelectedCommandParameterProperty, value);
			}
		}

		public string TemplateTitle
		{
			get
			{
				return (string)GetValue(TemplateTitleProperty);
			}
			set
			{
				SetValue(TemplateTitleProperty, value);
			}
		}

		public string CreatedBy
		{
			get
			{
				return (string)GetValue(CreatedByProperty);
			}
			set
			{
				SetValue(CreatedByProperty, value);
			}
		}

		public string CreatedDate
		{
			get
			{
				return (string)GetValue(CreatedDateProperty);
			}
			set
			{
				SetValue(CreatedDateProperty, value);
			}
		}

		public string ReceivedDate
		{
			get
			{
				return (string)GetValue(ReceivedDateProperty);
			}
			set
			{
				SetValue(ReceivedDateProperty, value);
			}
		}

		public string StatusLabelTitle
		{
			get
			{
				return (string)GetValue(StatusLabelTitleProperty);
			}
			set
			{
				SetValue(StatusLabelTitleProperty, value);
			}
		}

		public Color StatusLabelColor
		{
			get
			{
				return (Color)GetValue(StatusLabelColorProperty);
			}
			set
			{
				SetValue(StatusLabelColorProperty, value);
			}
		}

		public Func<Task<Stream>> ThumbnailAsyncImageLoader
		{
			get
			{
				return (Func<Task<Stream>>)GetValue(ThumbnailAsyncImageLoaderProperty);
			}
			set
			{
				SetValue(ThumbnailAsyncImageLoaderProperty, value);
			}
		}

		public int LinkedDocumentCount
		{
			get
			{
				// The unboxing cast depends on the property being registered as int. When unset,
				// it returns the registered default of 0.
				return (int)GetValue(LinkedDocumentCountProperty);
			}
			set
			{
				SetValue(LinkedDocumentCountProperty, value);
			}
		}

		public int LinkedItemCount
		{
			get
			{
				return (int)GetValue(LinkedItemCountProperty);
			}
			set
			{
				SetValue(LinkedItemCountProperty, value);
			}
		}

		public double? PercentageComplete
		{
			get
			{
				// Unboxes to double?, so null is returned both when the property is unset and when
				// null was assigned.
				return (double?)GetValue(PercentageCompleteProperty);
			}
			set
			{
				SetValue(PercentageCompleteProperty, value);
			}
		}

		public bool PercentageCompleteIsLoading
		{
			get
			{
				return (bool)GetValue(PercentageCompleteIsLoadingProperty);
			}
			set
			{
				SetValue(PercentageCompleteIsLoadingProperty, value);
			}
		}

		public IFormDisplaySettings FormDisplaySettings
		{
			get
			{
				return (IFormDisplaySettings)GetValue(FormDisplaySettingsProperty);
			}
			set
			{
				SetValue(FormDisplaySettingsProperty, value);
			}
		}
	}
}
