/*
 * Fetches a direct download link for one book and falls back to its captcha download address.
 * getURLForBook searches the remote site by ISBN, finds the book page path in the returned HTML
 * and navigates the embedded browser there. The browser events then show progress and silence
 * dialogs, and on load they scan the page for the link whose href equals book.Download. When a
 * match is found, its click script is kept in clickScript and the direct button is enabled;
 * otherwise directLinkFailed offers the captcha route. The book property must be set before
 * getURLForBook or updateViewDetails is called.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using RestSharp;
using Microsoft.Win32;

namespace Free_Programming_Books.Design
{
    /// <summary>
    /// Interaction logic for BookDownloader.xaml
    /// </summary>
    public partial class BookDownloader : UserControl
    {
        /// <summary>
        /// Book shown by the control; every handler reads it, so it must be assigned before any of
        /// them run.
        /// </summary>
        public Books book { get; set; }
        /// <summary>
        /// Script that clicks the matching link on the loaded page; null means no link has been
        /// found for the current book.
        /// </summary>
        private string clickScript;
        public BookDownloader()
        {
            InitializeComponent();
            GAHandler.sendPageViewRequest("Download");
        }
        public void getURLForBook()
        {
            try
            {
                buttonDirectDownload.Content = "Please wait... Getting direct download link.";
                buttonDirectDownload.IsEnabled = false;
                // Cleared so a link found for an earlier book cannot be clicked while the new page
                // loads; LoadCompleted treats a value that is still null as failure.
                clickScript = null;
                var client = new RestClient("http://it-ebooks.info/search/");
                var request = new RestRequest(Method.GET);
                request.AddQueryParameter("q", book.ISBN);
                request.AddQueryParameter("type", "isbn");
                client.ExecuteAsync(request, (response) =>
                {
                    // IndexOf gives -1 when the text is absent, so the check below also rejects a
                    // missing match; the title must appear exactly as book.Title inside single
                    // quotes.
                    var bookStart = response.Content.IndexOf("/book/");
                    var titleStart = response.Content.IndexOf("title='" + book.Title + "'");
                    if (bookStart > 0 && titleStart > bookStart)
                    {
                        // Cuts from "/book/" up to two characters before the title attribute. For
                        // <a href="/book/123/" title='X'>, the closing quote and the space are
                        // dropped, and the length titleStart - bookStart - 2 yields "/book/123/".
                        string bookURL = "http://it-ebooks.info" + response.Content.Substring(bookStart, titleStart - bookStart - 2);
                        // The browser and buttons are touched through the application dispatcher
                        // so the work runs on the UI thread rather than in the response callback.
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new System.Threading.ThreadStart(delegate
                            {
                                webBrowser.Navigate(bookURL);
                            }));
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new System.Threading.ThreadStart(directLinkFailed));
                    }
                });
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e,false,true, "Book : " + book.ISBN);
            }

        }

        public void updateViewDetails()
        {
            buttonBookDownloadWithCaptcha.Content = "Download " + book.Title + " [CAPTCHA REQUIRED]";
            try
            {
                // Turns off inline images in the current user's browser settings, opening the key
                // writable. A missing key returns null, and the exception that follows is reported
                // by the catch below.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Internet Explorer\\Main", true))
                {
                    key.SetValue("Display Inline Images", "no", RegistryValueKind.String);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, false, true, "Display Imline Image Reg");
            }
        }

        private void webBrowser_Navigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            downloadProgressBar.Visibility = System.Windows.Visibility.Visible;
        }

        private void webBrowser_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // Runs after each navigation because SetSilent works on the current document, which
            // exists only once a page has been navigated to.
            SetSilent(webBrowser, true);
        }

        private void webBrowser_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            try
            {
                // The link count and each href are read by evaluating script in the page, which
                // takes one call per link.
                var linksCount = (int)webBrowser.InvokeScript("eval", "window.document.links.length");
                for (int i = 0; i < linksCount; i++)
                {
                    var script = "window.document.links[" + i + "].href";
                    var hrefURI = (String)webBrowser.InvokeScript("eval", script);
                    // Exact string comparison, so the href must match book.Download character for
                    // character.
                    if (hrefURI == book.Download)
                    {
                        // Setting target to _blank makes the later click open outside this page.
                        var targetScript = "window.document.links[" + i + "].target=\"_blank\"";
                        webBrowser.InvokeScript("eval", targetScript);
                        clickScript = "window.document.links[" + i + "].click()";
                        buttonDirectDownload.IsEnabled = true;
                        buttonDirectDownload.Content = "Download " + book.Title + " [DIRECT DOWNLOAD]";
                        // Stops at the first match, so later matching links are ignored.
                        break;
                    }
                }
                
                downloadProgressBar.Visibility = System.Windows.Visibility.Hidden;

                if(clickScript == null)
                {
                    directLinkFailed();
                }

            }
            catch (Exception ex)
            {
                // Any script or cast failure is handled the same way as a missing link.
                directLinkFailed();
                ExceptionHandler.HandleException(ex, false, true, "Book : " + book.ISBN);
            }
        }

        private void directLinkFailed()
        {
            buttonDirectDownload.IsEnabled = false;
            buttonDirectDownload.Content = "Direct download link not found.";
            downloadProgressBar.Visibility = System.Windows.Visibility.Hidden;
            // The prompt appears only while the control is visible, so a closed downloader fails
            // without asking. Answering Yes calls the captcha handler directly with null event
            // args.
            if ((this.Visibility == System.Windows.Visibility.Visible) && MessageBox.Show("Unable to fetch direct download link for " + book.Title + ".\n\n Do you want to download this book with alternative source.", "Oops", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
            {
                buttonBookDownloadWithCaptcha_Click(buttonBookDownloadWithCaptcha, null);
            }
        }


        private void buttonClose_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Visibility = System.Windows.Visibility.Hidden;
        }

        private void buttonDirectDownload_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Useful only after LoadCompleted has stored a click script; the button stays
                // disabled until then.
                webBrowser.InvokeScript("eval", clickScript);
                GAHandler.sendEventRequest("Download", "Download", "Direct Download", book.Title, "1");
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, false, true, "Book : " + book.ISBN); 
            }
        }

        private void buttonBookDownloadWithCaptcha_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Uri downloadUri;
            // Only absolute http or https addresses are handed to Process.Start, which opens them
            // with the default handler. Anything else does nothing.
            if (Uri.TryCreate(book.Download, UriKind.Absolute, out downloadUri)
                && (downloadUri.Scheme == Uri.UriSchemeHttp || downloadUri.Scheme == Uri.UriSchemeHttps))
            {
                System.Diagnostics.Process.Start(downloadUri.AbsoluteUri);
                GAHandler.sendEventRequest("Download", "Download", "Captcha Download", book.Title, "1");
            }
        }

        /// <summary>
        /// Asks the document's COM service provider for the app service through the IWebBrowser2
        /// interface. It then sets that object's Silent property with a late-bound property put,
        /// which suppresses its dialog boxes. Any error, including a null browser, goes to
        /// ExceptionHandler instead of being rethrown.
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
                ExceptionHandler.HandleException(ex, true, true,"");
            }
        }

        /// <summary>
        /// COM binding for the document's service provider. PreserveSig returns the HRESULT instead
        /// of throwing; the caller checks only the output for null.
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
