using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Free_Programming_Books.Design
{
    /// <summary>
    /// A search of the book service, 10 books a page, with its paging state.
    /// </summary>
    public class Search
    {
        /// <summary>
        /// The page the next request asks for: 1 for a new search, then the page after the one
        /// loaded.
        /// </summary>
        public int NextPage { get; set; }

        /// <summary>
        /// Number of books the query finds, on all pages.
        /// </summary>
        public int Total { get; set; }

        [JsonProperty("Books")]
        public List<Books> BooksItems { get; set; }

        /// <summary>
        /// The page the service answered with.
        /// </summary>
        [JsonProperty("Page")]
        private int Page
        {
            set { NextPage = value + 1; }
        }

        /// <summary>
        /// Asks for page NextPage of the books whose title holds the query.
        /// </summary>
        /// <param name="query">Search text.</param>
        /// <param name="callback">Gets this search, its books and NextPage set; runs on the thread that made the request.</param>
        public void SearchRequest(string query, Action<Search> callback)
        {
            var noAnswer = new Search { NextPage = NextPage, BooksItems = new List<Books>() };
            BookService.Request("search/" + Uri.EscapeDataString(query) + "/page/" + NextPage, noAnswer, searchResult =>
            {
                NextPage = searchResult.NextPage;
                Total = searchResult.Total;
                BooksItems = searchResult.BooksItems;
                callback(this);
            });
        }
    }
}
