/*
 * Binds the page's image-field controls to every image field view model in the page's field
 * collection, while the page is active. On each activation it watches ViewModel.Fields, and for
 * each non-null collection it subscribes to every image field in its View. Those subscriptions
 * copy the label, mandatory flag, editability, image loader and commands onto controls shared by
 * every image field. All subscriptions go into the activation's disposables, so they end when the
 * page deactivates.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Presentation.ViewModel.Issue.AddEdit.Field;
using ReactiveUI;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Issue.AddEdit
{
    public partial class IssueEditContentPage
    {
        private void RegisterIssueImageFieldView()
        {
            // This block runs on every activation, and anything added to disposables is disposed
            // on deactivation.
            this.WhenActivated(disposables =>
            {
                // WhenAnyValue emits the current value at once and again on each change, and
                // WhereNotNull skips a null collection.
                this.WhenAnyValue(x => x.ViewModel.Fields)
                    .WhereNotNull()
                    .Subscribe(fields =>
                    {
                        // Only image fields in fields.View are bound; other field types are skipped.
                        foreach (IssueEditImageFieldViewModel field in fields.View.OfType<IssueEditImageFieldViewModel>())
                        {
                            field.WhenAnyValue(x => x.FieldLabel)
                                .Subscribe(_ =>
                                {
                                    // The value is read from the field instead of the emitted
                                    // argument, so the label follows each label change.
                                    this.fieldLabel!.Text = field.FieldLabel;
                                })
                                .DisposeWith(disposables);

                            field.WhenAnyValue(x => x.IsMandatory)
                                .Subscribe(_ =>
                                {
                                    // The marker is visible only while the field is mandatory.
                                    this.MarkerLabel.IsVisible = field.IsMandatory;
                                })
                                .DisposeWith(disposables);

                            field.WhenAnyValue(x => x.IsEditable)
                                .Subscribe(_ =>
                                {
                                    this.InitializeScanImageActionHandler(field.IsEditable);
                                })
                                .DisposeWith(disposables);

                            field.WhenAnyValue(x => x.AsyncImageLoader)
                                .WhereNotNull()
                                .Subscribe(_ =>
                                {
                                    // The one-argument lambda picks the cancellation-token
                                    // overload, so the loader runs only when the image asks for
                                    // its stream, and the token is ignored.
                                    this.fieldImage!.Source = ImageSource.FromStream(_ => field.AsyncImageLoader());
                                })
                                .DisposeWith(disposables);

                            field.WhenAnyValue(x => x.PrimaryActionCommand)
                                .Subscribe(_ =>
                                {
                                    // A null command is assigned as it is, unlike the full-screen
                                    // command below.
                                    this.scanImageActionHandler!.Command = field.PrimaryActionCommand;
                                })
                                .DisposeWith(disposables);

                            // Each non-null command value replaces this field's tap recognizer, which
                            // is removed again when the page is deactivated.
                            var tapRegistration = new SerialDisposable().DisposeWith(disposables);
                            // Nothing is added while fieldImage is null or the command is null.
                            field.WhenAnyValue(x => x.ViewImageInFullScreenCommand)
                                .Where(x => x != null && this.fieldImage != null)
                                .Subscribe(_ =>
                                {
                                    var tap = new TapGestureRecognizer
                                    {
                                        Command = field.ViewImageInFullScreenCommand
                                    };
                                    this.fieldImage!.GestureRecognizers.Add(tap);
                                    // Assigning to the SerialDisposable disposes the previous
                                    // value; for example, when command A is replaced by B, A's
                                    // recognizer is removed before only B's remains.
                                    tapRegistration.Disposable = Disposable.Create(() => this.fieldImage!.GestureRecognizers.Remove(tap));
                                })
                                .DisposeWith(disposables);

                            field.WhenAnyValue(x => x.ViewImageInFullScreenCommand)
                                .Where(x => x != null)
                                .Subscribe(_ =>
                                {
                                    // Null commands are filtered out, so the handler keeps the
                                    // last non-null command.
                                    this.viewImageInFullScreenActionHandler!.Command =
                                        field.ViewImageInFullScreenCommand;
                                })
                                .DisposeWith(disposables);
                        }
                    })
                    .DisposeWith(disposables);
            });
        }
    }
}
