using System;

namespace Free_Programming_Books.Design
{
    /// <summary>
    /// One book of the book service. A search result holds only ID, Title, SubTitle,
    /// Description, Image and ISBN; the full record (getBookDetails) holds them all.
    /// </summary>
    public class Books
    {
        public string ID { get; set; }
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string Description { get; set; }
        public string Author { get; set; }
        public string ISBN { get; set; }
        public string Year { get; set; }
        public string Page { get; set; }
        public string Publisher { get; set; }
        /// <summary>
        /// Address of the cover picture.
        /// </summary>
        public string Image { get; set; }
        /// <summary>
        /// Download address, looked for among the links of the book's page by BookDownloader.
        /// </summary>
        public string Download { get; set; }

        /// <summary>
        /// Loads this book's full record by its ID. The callback gets null when the request fails.
        /// </summary>
        /// <param name="callback">Runs on the thread that made the request.</param>
        public void getBookDetails(Action<Books> callback)
        {
            BookService.Request<Books>("book/" + Uri.EscapeDataString(ID), null, callback);
        }
    }
}
