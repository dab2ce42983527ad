using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Free_Programming_Books.Design
{
    /// <summary>
    /// The book service's most downloaded books, full records.
    /// </summary>
    public class TopDownloaded
    {
        [JsonProperty("Books")]
        public List<Books> TopDownloadedBooksItems { get; set; }

        /// <param name="callback">Runs on the thread that made the request.</param>
        public void getAllTopDownloadedBooks(Action<TopDownloaded> callback)
        {
            BookService.Request("top", new TopDownloaded { TopDownloadedBooksItems = new List<Books>() }, callback);
        }
    }
}
