/*
 * Hosts a Page inside an ordinary view and keeps CurrentPage on the page actually shown. Setting
 * Page lays it out to this view's bounds and runs the optional PageProcessor over it. For a
 * NavigationPage it also follows pushes and pops through its events. Resizing re-lays the page,
 * and OnAppearing and OnDisappearing pass those events on to CurrentPage when the caller invokes
 * them.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls {
    /// <summary>
    /// Content placed inside this element in XAML becomes Page.
    /// </summary>
    [ContentProperty("Page")]
    public class EmbeddedPageContentView : View {
        public static readonly BindableProperty PageProperty = BindableProperty.Create(nameof(Page), typeof(Page), typeof(EmbeddedPageContentView), null, BindingMode.OneWay);
        public static readonly BindableProperty PageProcessorProperty = BindableProperty.Create(nameof(PageProcessor), typeof(IPageProcessor), typeof(EmbeddedPageContentView), null, BindingMode.OneWay);
        public static readonly BindableProperty CurrentPageProperty = BindableProperty.Create(nameof(CurrentPage), typeof(Page), typeof(EmbeddedPageContentView), null, BindingMode.OneWay);

        public Page Page {
            get { return (Page)GetValue(PageProperty); }
            set { SetValue(PageProperty, value); }
        }

        public IPageProcessor PageProcessor {
            get { return (IPageProcessor)GetValue(PageProcessorProperty); }
            set { SetValue(PageProcessorProperty, value); }
        }

        public Page CurrentPage {
            get { return (Page)GetValue(CurrentPageProperty); }
            private set { SetValue(CurrentPageProperty, value); }
        }

        public void OnAppearing() {
            (this.CurrentPage as IPageController)?.SendAppearing();
        }

        public void OnDisappearing() {
            (this.CurrentPage as IPageController)?.SendDisappearing();
        }

        protected override void OnSizeAllocated(double width, double height) {
            base.OnSizeAllocated(width, height);
            this.UpdatePageLayout();
        }
        protected override void OnPropertyChanged([CallerMemberName]string propertyName = null) {
            base.OnPropertyChanged(propertyName);

            if (propertyName == PageProperty.PropertyName) {
                // Cleared first, so CurrentPage is null while the processor runs and a binding on
                // it sees a change even if the new value equals the old one.
                this.CurrentPage = null;
                this.UpdatePageLayout();

                this.PageProcessor?.Process(this.Page);

                if (this.Page is NavigationPage np) {
                    this.CurrentPage = np.CurrentPage;

                    np.Pushed += this.NavigationPagePushed;
                    np.Popped += this.NavigationPagePopped;
                }
                else {
                    this.CurrentPage = this.Page;
                }
            }

            else if (propertyName == PageProcessorProperty.PropertyName) {
                // Applies the new processor to Page only; pages already pushed onto a
                // NavigationPage are not reprocessed.
                this.PageProcessor?.Process(this.Page);
            }
        }

        protected override void OnPropertyChanging([CallerMemberName]string propertyName = null) {
            base.OnPropertyChanging(propertyName);

            // Runs before the new Page is stored, so this.Page is still the old one here;
            // unhooking it stops a replaced NavigationPage from changing CurrentPage.
            if (propertyName == PageProperty.PropertyName) {
                if (this.Page is NavigationPage np) {
                    np.Pushed -= this.NavigationPagePushed;
                    np.Popped -= this.NavigationPagePopped;
                }
            }
        }

        private void NavigationPagePushed(System.Object sender, NavigationEventArgs e) {
            // Each pushed page also goes through the processor, getting the same treatment as the
            // root page.
            this.CurrentPage = e.Page;
            this.PageProcessor?.Process(e.Page);
        }

        private void NavigationPagePopped(System.Object sender, NavigationEventArgs e) {
            // After a pop, the sender's new top page becomes current.
            this.CurrentPage = (sender as NavigationPage)?.CurrentPage;
        }


        private void UpdatePageLayout() {
            if (this.Page != null) {
                this.Page.Layout(this.Bounds);
            }
        }
    }
}
