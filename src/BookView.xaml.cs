using System.Windows.Controls;

namespace Free_Programming_Books.Design
{
	/// <summary>
	/// Shows a single book with its cover, name, ISBN and subtitle.
	/// </summary>
	public partial class BookView : UserControl
	{
		/// <summary>
		/// Only loads the XAML. The name, ISBN, subtitle and image are bound to the book shown
		/// (DataContext), which the search results list sets for each row.
		/// </summary>
		public BookView()
		{
			this.InitializeComponent();
		}
	}
}
