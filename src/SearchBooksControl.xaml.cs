using System;
using System.Windows;
using System.Windows.Controls;

namespace Free_Programming_Books.Design
{
	/// <summary>
	/// Interaction logic for SearchBooksControl.xaml
	/// </summary>
	public partial class SearchBooksControl : UserControl
	{
		/// <summary>
		/// Holds paging state between calls. NextPage is reset to 1 for a new search and the
		/// callback then reports the page after the one shown.
		/// </summary>
		private Search searchObject = null;

		/// <summary>
		/// The query of the last search, which Next pages through.
		/// </summary>
		private string searchQuery = null;

		public SearchBooksControl()
		{
			this.InitializeComponent();
			
			try
			{
				searchObject = new Search();
				// Next runs the same request as Search but keeps NextPage and the query of that search.
				this.pageController.buttonNext.Click += this.ButtonNext_Click;
				GAHandler.sendPageViewRequest("Search");
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex, true, false, "");
			}
		}

		private void ButtonNext_Click(object sender, RoutedEventArgs e)
		{
			// show next result
			booksForSearchQuery();
			GAHandler.sendEventRequest("Search", "Next Result", "Click", "Load Next Result", "1");
		}

		/// <summary>
		/// Button Search <br/>
		/// Search for required Books.
		/// </summary>
		/// <param name="sender">An object that raised this event.</param>
		/// <param name="e">Routed Event Arguments.</param>
		private void buttonSearch_Click(object sender, RoutedEventArgs e)
		{
			// Whitespace-only input counts as empty and sends no request.
			if (this.textBoxSearch.Text.Trim().Length > 0)
			{
				// Starting from page 1 keeps a new query from continuing the previous query's
				// paging.
				searchObject.NextPage = 1;
				searchQuery = this.textBoxSearch.Text.Trim();
				booksForSearchQuery();
			}
			else
			{
				MessageBox.Show("Please enter the name of the book you want to search. e.g. head first sql", "Oops", MessageBoxButton.OK, MessageBoxImage.Asterisk);
			}
		}

		/// <summary>
		/// Get Books for search query
		/// </summary>
		public void booksForSearchQuery()
		{
			try
			{
				this.progressBar.Visibility = System.Windows.Visibility.Visible;
				this.pageController.IsNextPageRequestOnGoing(true);
				// Stays disabled until the callback re-enables it, so a second search cannot start
				// mid-request.
				this.buttonSearch.IsEnabled = false;
				this.buttonSearch.IsDefault = false;
				this.searchObject.SearchRequest(searchQuery, delegate (Search searchResult)
				{
					this.buttonSearch.IsEnabled = true;
					// Once results arrive, Enter loads the next page. Typing in the box hands
					// Enter back to Search.
					this.pageController.buttonNext.IsDefault = true;
					this.pageController.IsNextPageRequestOnGoing(false);
					this.bookListView.ItemsSource = searchResult.BooksItems;
					this.bookListView.Items.Refresh();
					this.progressBar.Visibility = System.Windows.Visibility.Hidden;
					this.pageController.totalNumberOfBooks = searchResult.Total;
					// NextPage points one past the loaded page. For example, NextPage 3 means page
					// 2 is on screen.
					this.pageController.currentPage = searchResult.NextPage - 1;
					this.pageController.UpdateResult();

					// Only the first page of a search scrolls to the top, so a fresh search does
					// not keep the old scroll position.
					if (searchResult.NextPage - 1 == 1 && this.bookListView.Items.Count > 0)
					{
						this.bookListView.ScrollIntoView(this.bookListView.Items[0]);
					}

					GAHandler.sendEventRequest("Search", "Search Button", "Click", searchQuery, "1");
				});
			}
			catch (Exception e)
			{
				// re-enable the search button
				this.buttonSearch.IsEnabled = true;
				ExceptionHandler.HandleException(e, true, false, this.textBoxSearch.Text);
			}
		}

		/// <summary>
		/// Text Box Search changed
		/// </summary>
		/// <param name="sender">An object that raised this event.</param>
		/// <param name="e">Text Changed Event Arguments</param>
		private void textBoxSearch_TextChanged(object sender, TextChangedEventArgs e)
		{
			this.buttonSearch.IsDefault = true;
			this.pageController.buttonNext.IsDefault = false;

			// Setting Text raises TextChanged again. That call sees exactly 50 characters and
			// stops.
			if (textBoxSearch.Text.Length > 50)
			{
				textBoxSearch.Text = textBoxSearch.Text.Substring(0, 50);
				MessageBox.Show("Search query limit 50 characters maximum.", "Oops", MessageBoxButton.OK, MessageBoxImage.Asterisk);
			}
		}

		/// <summary>
		/// BookList View selection changed
		/// <br/>
		/// This Handler programmatically changes the book in the Detailed View tab<br/> and sets up details.
		/// </summary>
		/// <param name="sender">An object that raised this event.</param>
		/// <param name="e">Selection Changed Event Arguments</param>
		private void bookListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// UnselectAll raises this event again with index -1, which this guard ignores.
			// Clearing the selection lets the same book be chosen again.
			if (((ListView)sender).SelectedIndex != -1) {
				bookDetailedView.book = (Books)((ListView)sender).SelectedItem;
				bookDetailedView.setupInitialBookDetails();
				bookListView.UnselectAll();
			}
		}

		/// <summary>
		/// Button Help
		/// <br/>
		/// Event handler for Button Help
		/// </summary>
		/// <param name="sender">An object that raised this event.</param>
		/// <param name="e">Routed Event Arguments.</param>
		private void buttonHelp_Click(object sender, RoutedEventArgs e)
		{
			System.Diagnostics.Process.Start("https://project-home.example/wikipage?title=Help");
			GAHandler.sendEventRequest("Help", "Help", "Click", "Help", "1");
		}
	}
}
