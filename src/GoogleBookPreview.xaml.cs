/*
 * Shows an embedded preview of one book, identified by ISBN, inside a browser control.
 * loadPreviewForBook builds a small HTML page that loads the remote preview script and calls its
 * viewer with the ISBN, then renders the page with NavigateToString. The navigation events show
 * the progress bar and LoadCompleted hides it again. A page view is reported both on construction
 * and on each load.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Controls;

namespace Free_Programming_Books.Design
{
    /// <summary>
    /// Interaction logic for GoogleBookPreview.xaml
    /// </summary>
    public partial class GoogleBookPreview : UserControl
    {
        public GoogleBookPreview()
        {
            InitializeComponent();
            GAHandler.sendPageViewRequest("Google Book Preview");
        }

        public void loadPreviewForBook(Books book)
        {
            buttonClosePreview.Content = "Close Google Book Preview of " + book.Title;
            // The page carries no content of its own; the viewer script fetched from the remote
            // host fills the body once the string is rendered.
            string webPageToLoad = "<html><body><script type=\"text/javascript\" src=\"http://www.books.google.com/books/previewlib.js\"></script><script type=\"text/javascript\">GBS_insertEmbeddedViewer('ISBN:" + book.ISBN + "',730,300);</script></body></html>";
            webBrowser.NavigateToString(webPageToLoad);

            GAHandler.sendPageViewRequest("Google Book Preview");
            GAHandler.sendEventRequest("Google Book Preview", "Book Preive", "View", book.Title, "1");
        }

        private void webBrowser_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // Reapplied after every navigation, including the one started by NavigateToString,
            // because SetSilent acts on whatever document is current.
            SetSilent(webBrowser, true);
            progressBar.Visibility = System.Windows.Visibility.Visible;
        }


        private void webBrowser_Navigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            progressBar.Visibility = System.Windows.Visibility.Visible;
        }

        private void buttonClosePreview_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Collapsed, unlike Hidden, also frees the layout space the preview occupied.
            this.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void webBrowser_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            progressBar.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Sets the Silent property on the browser object obtained from the document's service
        /// provider. Failures, including a null browser, are reported rather than rethrown.
        /// </summary>
        public static void SetSilent(WebBrowser browser, bool silent)
        {
            try
            {
                if (browser == null)
                    throw new ArgumentNullException("browser");

                // get an IWebBrowser2 from the document
                IOleServiceProvider sp = browser.Document as IOleServiceProvider;
                if (sp != null)
                {
                    Guid IID_IWebBrowserApp = new Guid("0002DF05-0000-0000-C000-000000000046");
                    Guid IID_IWebBrowser2 = new Guid("D30C1661-CDAF-11d0-8A3E-00C04FC9E26E");

                    object webBrowser;
                    sp.QueryService(ref IID_IWebBrowserApp, ref IID_IWebBrowser2, out webBrowser);
                    if (webBrowser != null)
                    {
                        webBrowser.GetType().InvokeMember("Silent", System.Reflection.BindingFlags.Instance
                            | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.PutDispProperty,
                            null, webBrowser, new object[] { silent });
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, true, true, "");
            }
        }

        /// <summary>
        /// COM binding for the service provider interface; PreserveSig keeps the HRESULT as the
        /// return value.
        /// </summary>
        [ComImport, Guid("6D5140C1-7436-11CE-8034-00AA006009FA"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IOleServiceProvider
        {
            [PreserveSig]
            int QueryService([In] ref Guid guidService, [In] ref Guid riid,
                [MarshalAs(UnmanagedType.IDispatch)] out object ppvObject);
        }
    }
}
