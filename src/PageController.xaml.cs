using System.Windows.Controls;

namespace Free_Programming_Books.Design
{
    /// <summary>
    /// Tells the page shown of a search's results and offers the Next page.
    /// </summary>
    public partial class PageController : UserControl
    {
        /// <summary>
        /// The book service answers 10 books a page.
        /// </summary>
        private const int booksPerPage = 10;

        public int totalNumberOfBooks { get; set; }
        public int currentPage { get; set; }

        public PageController()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Next is disabled while a page loads, and afterwards only usable when a later page exists.
        /// </summary>
        public void IsNextPageRequestOnGoing(bool isOnGoing)
        {
            buttonNext.IsEnabled = !isOnGoing && currentPage * booksPerPage < totalNumberOfBooks;
        }

        /// <summary>
        /// Shows currentPage and totalNumberOfBooks, and enables Next when a later page exists.
        /// </summary>
        public void UpdateResult()
        {
            int totalPages = (totalNumberOfBooks + booksPerPage - 1) / booksPerPage;
            labelResult.Content = "Page " + currentPage + " of " + totalPages + " (" + totalNumberOfBooks + " books found)";
            IsNextPageRequestOnGoing(false);
        }
    }
}
