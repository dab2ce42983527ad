using System.Windows.Controls;

namespace Free_Programming_Books.Design
{
	/// <summary>
	/// Interaction logic for SearchQueryList.xaml
	/// </summary>
	public partial class SearchQueryList : UserControl
	{
		/// <summary>
		/// Has no behaviour of its own, and its XAML holds an empty grid.
		/// </summary>
		public SearchQueryList()
		{
			this.InitializeComponent();
		}
	}
}
