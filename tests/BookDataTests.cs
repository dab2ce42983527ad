/*
 * Runs the requests of Search, Books, NewBooks and TopDownloaded against the BookService process
 * and checks the parsed answers. StandIn.Answer waits for each callback. The expected counts,
 * titles and ID orders are those of the books.json that process reads.
 */
using Free_Programming_Books.Design;
using System.Linq;
using Xunit;

namespace Free_Programming_Books.Tests
{
    [Collection("Stand-in")]
    public class BookDataTests
    {
        [Fact]
        public void SearchPagesThroughResultsTenAPage()
        {
            // A new Search has NextPage 0, and the service answers a page below 1 with 404, so
            // paging starts at 1.
            var search = new Search { NextPage = 1 };

            // The answer's Page 1 goes through the private Page setter, which sets NextPage to 2.
            Search firstPage = StandIn.Answer<Search>(callback => search.SearchRequest("programming", callback));
            Assert.Equal(11, firstPage.Total);
            Assert.Equal(10, firstPage.BooksItems.Count);
            Assert.Equal(2, firstPage.NextPage);

            // The same Search asks for page 2. With Total 11, that page holds one book.
            // SearchRequest passes back the same object, so firstPage now shows page 2 too, and
            // its checks had to come first.
            Search secondPage = StandIn.Answer<Search>(callback => search.SearchRequest("programming", callback));
            Assert.Equal("Game Programming with C#", secondPage.BooksItems.Single().Title);
            Assert.Equal(3, secondPage.NextPage);
        }

        /// <summary>
        /// "cobol" finds nothing but still gets a 200 answer with Page 1, so NextPage is 2. The '#'
        /// and spaces of the second query must be escaped, or the '#' would end the path.
        /// </summary>
        [Theory]
        [InlineData("cobol", 0)]
        [InlineData("Game Programming with C#", 1)]
        public void SearchSendsTheWholeQuery(string query, int total)
        {
            var search = new Search { NextPage = 1 };

            Search result = StandIn.Answer<Search>(callback => search.SearchRequest(query, callback));

            Assert.Equal(total, result.Total);
            Assert.Equal(total, result.BooksItems.Count);
            Assert.Equal(2, result.NextPage);
        }

        [Fact]
        public void FullRecordByID()
        {
            // getBookDetails uses only the ID. The other fields only show what a brief record is
            // like.
            var brief = new Books { ID = "4", Title = "Systems Programming with Rust" };

            Books full = StandIn.Answer<Books>(callback => brief.getBookDetails(callback));

            Assert.Equal("Jonas Berg", full.Author);
            Assert.Equal("2020", full.Year);
            Assert.Equal("510", full.Page);
            Assert.Equal("http://downloads.example/book/4.pdf", full.Download);
        }

        [Fact]
        public void NewBooksNewestFirst()
        {
            NewBooks newBooks = StandIn.Answer<NewBooks>(callback => new NewBooks().getAllNewBooks(callback));

            // The service sorts by Year with the stable OrderByDescending, so books of equal Year
            // keep their books.json order, and this exact list depends on it.
            Assert.Equal(new[] { "4", "6", "5", "11", "12", "2", "10", "3", "8", "7" }, newBooks.NewBooksItems.Select(book => book.ID));
        }

        [Fact]
        public void TopDownloadedMostDownloadedFirst()
        {
            TopDownloaded top = StandIn.Answer<TopDownloaded>(callback => new TopDownloaded().getAllTopDownloadedBooks(callback));

            Assert.Equal(new[] { "6", "4", "2", "9", "8", "1", "11", "5", "12", "3" }, top.TopDownloadedBooksItems.Select(book => book.ID));
        }
    }
}
