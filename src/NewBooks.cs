using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Free_Programming_Books.Design
{
    /// <summary>
    /// The book service's newest books, full records.
    /// </summary>
    public class NewBooks
    {
        [JsonProperty("Books")]
        public List<Books> NewBooksItems { get; set; }

        /// <param name="callback">Runs on the thread that made the request.</param>
        public void getAllNewBooks(Action<NewBooks> callback)
        {
            BookService.Request("new", new NewBooks { NewBooksItems = new List<Books>() }, callback);
        }
    }
}
