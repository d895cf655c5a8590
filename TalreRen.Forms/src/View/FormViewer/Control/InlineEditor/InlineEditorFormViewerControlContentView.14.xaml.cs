/*
 * Wires the view model's state into this inline editor control through reactive subscriptions made
 * in the constructor, each disposed with the base view's Disposables. Submission state enables or
 * disables the content. The raw form field is routed by type and maximum file count: single-image
 * fields bind straight to Image, while multi-image fields are wrapped in a list view model stored
 * on ViewModel.ListImage, which the last subscription then binds to Image.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
    public partial class InlineEditorFormViewerControlContentView :
        BaseContentView<
            Presentation.ViewModel.FormViewer.Control.InlineEditor.InlineEditorFormViewerControlViewModel>,
        IFormViewerControlView
    {
        public InlineEditorFormViewerControlContentView()
        {
            InitializeComponent();

            // Disables the whole content while the form is submitted and enables it again when
            // IsSubmitted turns false.
            this.WhenAnyValue(x => x.ViewModel.IsSubmitted)
                .Subscribe(isSubmitted => Content.IsEnabled = !isSubmitted)
                .DisposeWith(Disposables);

            // Because && binds tighter than ||, a field passes when it is LegacyImage, when it is
            // Image with no MaxFileCount, or when MaxFileCount is 1 whatever its type; a field
            // that is not a FormViewerInlineImageFieldViewModel becomes null through the as cast
            // and Image is bound to null.
            this.WhenAnyValue(x => x.ViewModel.RawFormField)
                .Where(s => FormFieldType.LegacyImage == s.FormFieldType ||
                            FormFieldType.Image == s.FormFieldType && !s.MaxFileCount.HasValue ||
                            s.MaxFileCount == 1)
                .Select(x => x as FormViewerInlineImageFieldViewModel)
                .BindTo(this, v => v.Image)
                .DisposeWith(Disposables);

            // A null MaxFileCount compares false with 1, so only Image fields with a count of 2 or
            // more pass, e.g. 3; no field passes both this filter and the one above.
            this.WhenAnyValue(x => x.ViewModel.RawFormField)
                .Where(s => FormFieldType.Image == s.FormFieldType && s.MaxFileCount > 1)
                .Select(x => x as FormViewerInlineImageListFieldViewModel)
                .Subscribe(v =>
                {
                    // The values are listed in the same order as the entries of
                    // PropertyParentMapping below, which pairs each property name on the source
                    // field with the same-named property on the list model.
                    var parentValues = new object[]
                    {
                        v.FieldLabel,
                        v.IsMandatory,
                        v.IsEditable,
                        v.AsyncResourceLoader,
                        v.PrimaryActionCommand,
                        v.ViewImageInFullScreenCommand
                    };

                    var imageList = new ListViewFormViewerInlineImageListFieldViewModel(parentValues)
                    {
                        PropertyParentMapping = new()
                        {
                            [nameof(FormViewerInlineImageListFieldViewModel.FieldLabel)] =
                                nameof(ListViewFormViewerInlineImageListFieldViewModel.FieldLabel),
                            [nameof(FormViewerInlineImageListFieldViewModel.IsMandatory)] =
                                nameof(ListViewFormViewerInlineImageListFieldViewModel.IsMandatory),
                            [nameof(FormViewerInlineImageListFieldViewModel.IsEditable)] =
                                nameof(ListViewFormViewerInlineImageListFieldViewModel.IsEditable),
                            [nameof(FormViewerInlineImageListFieldViewModel.AsyncResourceLoader)] =
                                nameof(ListViewFormViewerInlineImageListFieldViewModel.AsyncResourceLoader),
                            [nameof(FormViewerInlineImageListFieldViewModel.PrimaryActionCommand)] =
                                nameof(ListViewFormViewerInlineImageListFieldViewModel.PrimaryActionCommand),
                            [nameof(FormViewerInlineImageListFieldViewModel.ViewImageInFullScreenCommand)] =
                                nameof(ListViewFormViewerInlineImageListFieldViewModel.ViewImageInFullScreenCommand),
                        },
                    };

                    // Image is not set here; the ListImage subscription below sees this change and
                    // binds the new list model to Image.
                    ViewModel.ListImage = imageList;
                })
                .DisposeWith(Disposables);

            // WhenAnyValue emits the current value on subscribe; a null ListImage is skipped so it
            // leaves Image as it is.
            this.WhenAnyValue(x => x.ViewModel.ListImage)
                .Where(x => x != null)
                .Select(x => x as ListViewFormViewerInlineImageListFieldViewModel)
                .BindTo(this, v => v.Image)
                .DisposeWith(Disposables);
        }
    }
}
