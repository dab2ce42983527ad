/*
 * Lists the most downloaded books and opens a chosen one in the embedded detail view. The
 * constructor starts the load immediately, and TopDownloaded delivers its result to a callback
 * that hides the progress bar and binds the items to the list.
 */
using System;
using System.Windows.Controls;

namespace Free_Programming_Books.Design
{
    /// <summary>
    /// Interaction logic for MostDownloadedBooksView.xaml
    /// </summary>
    public partial class MostDownloadedBooksView : UserControl
    {

        public MostDownloadedBooksView()
        {
            try
            {
                InitializeComponent();
                GetTopDownloadedBooks();
                GAHandler.sendPageViewRequest("Top Downloaded");
            }
            catch (Exception e)
            {
                // Only failures from InitializeComponent or the page view call reach here, because
                // GetTopDownloadedBooks catches its own.
                ExceptionHandler.HandleException(e, true, false, "Top Downloaded");
            }
        }

        public void GetTopDownloadedBooks()
        {
            try
            {
                TopDownloaded topDownloaded = new TopDownloaded();
                progressBar.Visibility = System.Windows.Visibility.Visible;
                topDownloaded.getAllTopDownloadedBooks(
                topDownloadedResult =>
                {

                    progressBar.Visibility = System.Windows.Visibility.Hidden;
                    bookListView.ItemsSource = topDownloadedResult.TopDownloadedBooksItems;
                    // Refresh makes the list re-read its items after the new source is assigned.
                    bookListView.Items.Refresh();
                });
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e, true, false, "Get Top Downloaded");
            }
           
        }


        private void bookListView_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (((ListView)sender).SelectedIndex != -1)
            {
                bookDetailedView.book = (Books)((ListView)sender).SelectedItem;
                bookDetailedView.setupFullBookDetailsWithoutLoading();
                // Clearing the selection raises SelectionChanged again with index -1, which the
                // guard above ignores. It also lets the same book be chosen again later.
                bookListView.UnselectAll();
            }
        }

        private void reloadButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            
        }
    }
}
