using System.Windows.Controls;

namespace Free_Programming_Books.Design
{
	/// <summary>
	/// Shows a single book with its cover, name, ISBN and subtitle.
	/// </summary>
	public partial class BookView : UserControl
	{
		/// <summary>
		/// Only loads the XAML. Nothing here fills the name, ISBN, subtitle or image.
		/// </summary>
		public BookView()
		{
			this.InitializeComponent();
		}
	}
}
