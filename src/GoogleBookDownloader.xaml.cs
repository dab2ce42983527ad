/*
 * Saves each page image of a Google Books volume into a folder. The download button reads the URL
 * and the target folder on the UI thread, then passes them to a background thread that runs
 * DownloadThread. That thread fetches the book's page list, requests each page to find its image
 * URL, writes numbered PNG files and sends every control change back through the Dispatcher. The
 * button stays disabled from the click until the run ends or fails.
 */
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Controls;
using RestSharp.Extensions.MonoHttp;
namespace Free_Programming_Books.Design
{
    /// <summary>
    /// Interaction logic for GoogleBookDownloader.xaml
    /// </summary>
    public partial class GoogleBookDownloader : UserControl
    {
        public GoogleBookDownloader()
        {
            try
            {
                InitializeComponent();
                GAHandler.sendPageViewRequest("GBDownloader");
                // The trailing backslash matters because DownloadThread appends the volume id
                // straight onto this path.
                textBoxDownloadLocation.Text = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\";
            }
            catch (Exception ex)
            {
                MessageBox.Show("Something goes wrong. Please try again with your system adminstrator permission.", "Oops", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                ExceptionHandler.HandleException(ex, false, true, "");
            }
        }

        private void textBoxDownloadLocation_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void buttonDownload_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxURL.Text.Length > 0)
            {
                buttonDownload.IsEnabled = false;
                string url = textBoxURL.Text, path = textBoxDownloadLocation.Text;
                // The text boxes are read here on the UI thread, since the worker thread cannot
                // touch controls; IsBackground lets the app exit while a download runs.
                new Thread(() => DownloadThread(url, path)) { IsBackground = true }.Start();
                GAHandler.sendEventRequest("GBDownloader", "Download", "Click", textBoxURL.Text, "1");
            }
            else
            {
                MessageBox.Show("Please enter the URL of book you want to download. It look like", "Oops", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// Runs on the thread that buttonDownload_Click starts, so it sets the controls through the
        /// Dispatcher.
        /// </summary>
        private void DownloadThread(String url, String path)
        {
            try
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (ThreadStart)delegate { buttonDownload.IsEnabled = false; });

                UriBuilder uriBuilder = new UriBuilder(url);
                // The id query value names the volume; it becomes the subfolder name and goes into
                // every request below.
                string vol = HttpUtility.ParseQueryString(uriBuilder.Query).Get("id");
                var directoryPath = path + vol + "\\";
                Directory.CreateDirectory(directoryPath);

                WebClient client = new WebClient();
                string html = client.DownloadString("http://books.google.com/books?id=" + vol + "&pg=1&jscmd=click3");
                // The lazy group captures each pid value up to its closing quote; the first
                // response lists the book's pages this way.
                MatchCollection matches = Regex.Matches(html, "\"pid\":\"(?<pid>.*?)\"", RegexOptions.ExplicitCapture);
                // Value later runs from 0 to Count - 1, so the bar is full on the last page; with
                // no matches the loop is skipped and completion is still reported.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (ThreadStart)delegate { progressBar.Maximum = matches.Count - 1; });
                for (int i = 0; i < matches.Count; i++)
                {
                    string pid = matches[i].Result("${pid}");
                    html = client.DownloadString("http://books.google.com/books?id=" + vol + "&pg=" + pid + "&jscmd=click3");
                    // Matching on this pid picks the src paired with the page just requested.
                    MatchCollection srcMatches = Regex.Matches(html, "\"pid\":\"" + pid + "\",\"src\":\"(?<src>.*?)\"", RegexOptions.ExplicitCapture);
                    // A page without exactly one src is skipped, but i still advances, so its file
                    // number is left unused.
                    if (srcMatches.Count == 1)
                    {
                        string src = srcMatches[0].Result("${src}");
                        src = src.Replace("\\u0026", "&");
                        // File numbers are one-based and zero-padded: i = 0 gives 0001.png, and i
                        // = 11 gives 0012.png.
                        client.DownloadFile(src, directoryPath + string.Format("{0:0000}", i + 1) + ".png");
                    }
                    // Invoke waits for the UI thread, so the delegate reads the i of this pass.
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (ThreadStart)delegate { progressBar.Value = i; });
                }
                MessageBox.Show("Download Completed.", "Oops", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (ThreadStart)delegate { progressBar.Value = 0; buttonDownload.IsEnabled = true; });
            }
            catch (Exception ex)
            {
                // Re-enabling the button lets the user retry, and the URL is passed to the handler
                // along with the error.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (ThreadStart)delegate { buttonDownload.IsEnabled = true; });
                MessageBox.Show("Something goes wrong. Please try again.\nMake sure your Internet Connection are working.", "Oops", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                ExceptionHandler.HandleException(ex, false, true, "Book : " + url);
            }
        }	
	}
}
