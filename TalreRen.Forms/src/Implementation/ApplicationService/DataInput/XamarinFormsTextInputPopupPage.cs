using System.Reactive.Linq;
using System.Reactive.Subjects;
using ApplicationService.Contract.DataInput;
using ApplicationService.Xamarin.Forms.DataInput;
using Common.Extension;
using Common.Reactive;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.Implementation.ApplicationService.DataInput
{
	public partial class XamarinFormsTextInputPopupPage : BasePopupPage, ITextInputControl
	{
	}
}
