/*
 * Mirrors the Pages collection of whichever MainPageModel is the binding context into this tabbed
 * page's tabs. A binding-context change moves the collection handler from the old model to the new
 * one, and each collection change then adds or removes tabs. On disappearing, clearing the context
 * detaches that handler before the page unhooks its own events.
 */
using System.Collections.Specialized;
using System.Linq;
using RenneDex.PageModels;
using NinjaMvvm.Xam.Abstractions;
using Xamarin.Forms;
using Xamvvm;

namespace RenneDex.Views
{
    [System.ComponentModel.DesignTimeVisible(false)]
    public partial class MainPage : TabbedPage, IPage<MainPageModel>
    {
        /// <summary>
        /// The model whose Pages this page is subscribed to, kept so the handler can later be
        /// removed from that same collection.
        /// </summary>
        MainPageModel _pageModel { get; set; }

        public MainPage()
        {
            this.InitializeComponent();
            this.BindingContextChanged += MainPage_BindingContextChanged;
            this.Disappearing += MainPage_Disappearing;
        }

        void MainPage_Disappearing(object sender, System.EventArgs e)
        {
            // Release PageModel, while the BindingContextChanged handler still detaches its Pages
            this.BindingContext = null;

            // This is unhooked only after the context is cleared, because clearing the context
            // needs this handler to run.
            this.BindingContextChanged -= MainPage_BindingContextChanged;
            this.Disappearing -= MainPage_Disappearing;
        }

        void MainPage_BindingContextChanged(object sender, System.EventArgs e)
        {
            if (_pageModel != null)
            {
                _pageModel.Pages.CollectionChanged -= Pages_CollectionChanged;
            }

            // Any context that is not a MainPageModel, including null, leaves the page with no
            // subscription.
            _pageModel = BindingContext as MainPageModel;
            if (_pageModel != null)
            {
                _pageModel.Pages.CollectionChanged += Pages_CollectionChanged;
            }
        }

        void Pages_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems?.Count > 0)
            {
                foreach (Page page in e.NewItems.Cast<Page>())
                {
                    // The Contains checks skip pages that are already shown or already gone, so a
                    // repeated notification changes nothing.
                    if (!this.Children.Contains(page))
                    {
                        this.Children.Add(page);
                    }
                }
            }

            if (e.OldItems?.Count > 0)
            {
                foreach (Page page in e.OldItems.Cast<Page>())
                {
                    if (this.Children.Contains(page))
                    {
                        this.Children.Remove(page);
                    }
                }
            }
        }
    }
}
