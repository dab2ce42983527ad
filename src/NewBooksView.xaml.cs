/*
 * Lists new books and opens a chosen one in the embedded detail view; loading starts in the
 * constructor, and the NewBooks callback hides the progress bar and binds the result.
 */
using System.Windows.Controls;

namespace Free_Programming_Books.Design
{
    /// <summary>
    /// Interaction logic for NewBooksView.xaml
    /// </summary>
    public partial class NewBooksView : UserControl
    {

        public NewBooksView()
        {
            InitializeComponent();
            GetNewBooks();
            GAHandler.sendPageViewRequest("New Books");
        }

        public void GetNewBooks()
        {
            NewBooks newBooks = new NewBooks();
            progressBar.Visibility = System.Windows.Visibility.Visible;
            newBooks.getAllNewBooks(newBooksResult =>
                {
                    progressBar.Visibility = System.Windows.Visibility.Hidden;
                    bookListView.ItemsSource  = newBooksResult.NewBooksItems;
                    bookListView.Items.Refresh();
                });
        }
        private void bookListView_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if(((ListView)sender).SelectedIndex != -1)
            {
                bookDetailedView.book  = (Books)((ListView)sender).SelectedItem;
                bookDetailedView.setupFullBookDetailsWithoutLoading();
                // Resets the selection so the same book can be picked again; the -1 guard skips
                // the event this raises.
                bookListView.UnselectAll();
            }
        }
    }
}
