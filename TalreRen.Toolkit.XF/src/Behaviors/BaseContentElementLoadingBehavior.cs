/*
 * Swaps an element's content for a view built from a template while IsLoading is true, and puts
 * the original content back when it turns false, cross-fading between them. The subclass supplies
 * the Content property that is read and written. The original content is kept in a field between
 * the two states. Attaching and changes to IsLoading or the template all rerun the same update.
 * Each fade-out starts at once, and the swap is queued on the main thread to run after that fade
 * finishes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;



namespace TalreRen.Toolkit.XF.Behaviors
{
    [ContentProperty(nameof(LoadingViewDataTemplate))]
    public abstract class BaseContentElementLoadingBehavior<TView> : BaseBehavior<TView> where TView : Element
    {
        public static readonly BindableProperty IsLoadingProperty =
            BindableProperty.Create(nameof(IsLoading),
                typeof(bool),
                typeof(BaseContentElementLoadingBehavior<TView>),
                default(bool));

        protected abstract View Content { get; set; }

        public bool IsLoading
        {
            get { return (bool)GetValue(IsLoadingProperty); }
            set { SetValue(IsLoadingProperty, value); }
        }

        public static readonly BindableProperty LoadingViewDataTemplateProperty =
            BindableProperty.Create(nameof(LoadingViewDataTemplate),
                typeof(DataTemplate),
                typeof(BaseContentElementLoadingBehavior<TView>),
                default(DataTemplate));

        public DataTemplate LoadingViewDataTemplate
        {
            get { return (DataTemplate)GetValue(LoadingViewDataTemplateProperty); }
            set { SetValue(LoadingViewDataTemplateProperty, value); }
        }

        /// <summary>
        /// Defaults to 0, so the content vanishes at once while the other three fades default to
        /// 250 ms.
        /// </summary>
        public static readonly BindableProperty ContentViewFadeOutAnimationDurationProperty =
            BindableProperty.Create(nameof(ContentViewFadeOutAnimationDuration),
                typeof(int),
                typeof(BaseContentElementLoadingBehavior<TView>),
                default(int));

        public int ContentViewFadeOutAnimationDuration
        {
            get { return (int)GetValue(ContentViewFadeOutAnimationDurationProperty); }
            set { SetValue(ContentViewFadeOutAnimationDurationProperty, value); }
        }

        public static readonly BindableProperty ContentViewFadeInAnimationDurationProperty =
            BindableProperty.Create(nameof(ContentViewFadeInAnimationDuration),
                typeof(int),
                typeof(BaseContentElementLoadingBehavior<TView>),
                250);

        public int ContentViewFadeInAnimationDuration
        {
            get { return (int)GetValue(ContentViewFadeInAnimationDurationProperty); }
            set { SetValue(ContentViewFadeInAnimationDurationProperty, value); }
        }

        public static readonly BindableProperty LoadingViewFadeOutAnimationDurationProperty =
            BindableProperty.Create(nameof(LoadingViewFadeOutAnimationDuration),
                typeof(int),
                typeof(BaseContentElementLoadingBehavior<TView>),
                250);

        public int LoadingViewFadeOutAnimationDuration
        {
            get { return (int)GetValue(LoadingViewFadeOutAnimationDurationProperty); }
            set { SetValue(LoadingViewFadeOutAnimationDurationProperty, value); }
        }

        public static readonly BindableProperty LoadingViewFadeInAnimationDurationProperty =
            BindableProperty.Create(nameof(LoadingViewFadeInAnimationDuration),
                typeof(int),
                typeof(BaseContentElementLoadingBehavior<TView>),
                250);

        public int LoadingViewFadeInAnimationDuration
        {
            get { return (int)GetValue(LoadingViewFadeInAnimationDurationProperty); }
            set { SetValue(LoadingViewFadeInAnimationDurationProperty, value); }
        }

        private View _originalPageContent;

        protected override void OnAttachedTo(TView bindable)
        {
            base.OnAttachedTo(bindable);

            UpdateElementContent();
        }

        /// <summary>
        /// Changes made before attaching reach UpdateElementContent but stop at its IsAttached
        /// check. The attach call then applies whatever state is current.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == IsLoadingProperty.PropertyName)
            {
                UpdateElementContent();
            }
            else if (propertyName == LoadingViewDataTemplateProperty.PropertyName)
            {
                UpdateElementContent();
            }
        }

        private void UpdateElementContent()
        {
            if (!IsAttached)
                return;

            // if there's nothing to do, exit
            if (!IsLoading && _originalPageContent == null)
            {
                return;
            }

            var view = View;

            // restore original content
            if (!IsLoading)
            {
                if (_originalPageContent is not null)
                {
                    // The stored content is hidden before it goes back into Content, so its
                    // fade-in starts from fully transparent.
                    _originalPageContent.Opacity = 0;

                    var prevContent = Content;
                    Task loadingViewAnimationTask = null;

                    if (prevContent != null)
                    {
                        prevContent.Opacity = 1;
                        loadingViewAnimationTask = prevContent.FadeTo(0, (uint)LoadingViewFadeOutAnimationDuration);
                    }

                    var contentView = _originalPageContent;

                    // The swap waits for the loading view's fade-out, so the two views never fade
                    // at the same time.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (loadingViewAnimationTask != null)
                        {
                            await loadingViewAnimationTask;
                        }
                            

                        contentView.Opacity = 0;
                        Content = contentView;
                        await contentView.FadeTo(1, (uint)ContentViewFadeInAnimationDuration);

                        // If IsLoading went true again during the fade, the stored content is kept
                        // so the next restore still has it.
                        if (!IsLoading)
                            _originalPageContent = null;
                    });
                    return;
                }

                Content = _originalPageContent;
                _originalPageContent = null;

                return;
            }

            // assume we should show loading view
            if (_originalPageContent == null)
            {
                _originalPageContent = Content;
            }

            var prevPageContent = _originalPageContent;
            // With no template, or one that does not produce a View, the content stays as it is.
            // The captured original is still held for the next restore.
            var loadingView = LoadingViewDataTemplate?.CreateContent() as View;

            if (loadingView == null)
                return;

            loadingView.Opacity = 0;

            Task contentViewAnimationTask = null;
            if (prevPageContent != null)
            {
                contentViewAnimationTask = prevPageContent.FadeTo(0, (uint)ContentViewFadeOutAnimationDuration);
            }

            // As on restore, the swap waits for the content fade-out and then fades the loading
            // view in from 0.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (contentViewAnimationTask != null)
                {
                    await contentViewAnimationTask;
                }

                loadingView.Opacity = 0;

                Content = loadingView;
                await loadingView.FadeTo(1, (uint)LoadingViewFadeInAnimationDuration);
            });
        }
    }
}
