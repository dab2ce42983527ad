using System.Windows;
using System.Windows.Controls;

namespace Free_Programming_Books.Design
{
    /// <summary>
    /// Shows one book's details, with its ways to the downloader and the Google Books preview.
    /// The details are bound to the book shown (DataContext).
    /// </summary>
    public partial class BookDetailedView : UserControl
    {
        public Books book { get; set; }

        public BookDetailedView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows a search result's brief record, then loads the full record by its ID and keeps it
        /// as book.
        /// </summary>
        public void setupInitialBookDetails()
        {
            Books requested = book;
            showBook();
            progressBar.Visibility = Visibility.Visible;
            requested.getBookDetails(fullBook =>
            {
                // Another book chosen meanwhile keeps its own details.
                if (book != requested)
                {
                    return;
                }
                progressBar.Visibility = Visibility.Hidden;
                if (fullBook != null)
                {
                    book = fullBook;
                    showBook();
                }
            });
        }

        /// <summary>
        /// Shows book, which holds the full record already.
        /// </summary>
        public void setupFullBookDetailsWithoutLoading()
        {
            showBook();
        }

        private void showBook()
        {
            DataContext = book;
            buttonDownload.IsEnabled = true;
            buttonPreview.IsEnabled = true;
        }

        private void buttonDownload_Click(object sender, RoutedEventArgs e)
        {
            bookDownloader.book = book;
            bookDownloader.updateViewDetails();
            bookDownloader.getURLForBook();
            bookDownloader.Visibility = Visibility.Visible;
        }

        private void buttonPreview_Click(object sender, RoutedEventArgs e)
        {
            googleBookPreview.loadPreviewForBook(book);
            googleBookPreview.Visibility = Visibility.Visible;
        }
    }
}
