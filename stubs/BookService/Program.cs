// Stand-in for the online book service and the analytics collector, which can't be had here.
// A small HttpListener program on 127.0.0.1 that computes every answer from books.json beside it:
//   GET  search/{query}/page/{n}  {"Total", "Page", "Books"}: titles holding the query, any case, 10 a page
//   GET  book/{id}                the full record; an unknown ID answers 404
//   GET  new                      {"Books"}: newest year first, 10 at most
//   GET  top                      {"Books"}: most downloaded first, 10 at most
//   POST collect                  an analytics hit: printed as one line "collect <body>", kept nowhere
// Its address is its first argument (src/App.config's BookServiceAddress), else http://127.0.0.1:8650/.
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace BookService
{
    public static class Program
    {
        private const int BooksPerPage = 10;

        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8650/";
            var books = JArray.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "books.json")));
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("Listening on " + prefix);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context, books);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("error " + ex.Message);
                }
                context.Response.Close();
            }
        }

        private static void Answer(HttpListenerContext context, JArray books)
        {
            string path = context.Request.RawUrl.Split('?')[0];
            string[] parts = path.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            string method = context.Request.HttpMethod;
            int page;
            if (method == "POST" && path == "/collect")
            {
                using (var reader = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding))
                {
                    Console.WriteLine("collect " + reader.ReadToEnd());
                }
                return;
            }
            if (method == "GET" && parts.Length == 4 && parts[0] == "search" && parts[2] == "page" && int.TryParse(parts[3], out page) && page > 0)
            {
                var found = books.Where(book => ((string)book["Title"]).IndexOf(parts[1], StringComparison.OrdinalIgnoreCase) >= 0).ToList();
                var brief = found.Skip((page - 1) * BooksPerPage).Take(BooksPerPage).Select(book => new JObject(
                    new[] { "ID", "Title", "SubTitle", "Description", "Image", "ISBN" }.Select(name => new JProperty(name, book[name]))));
                Send(context, 200, new JObject(new JProperty("Total", found.Count), new JProperty("Page", page), new JProperty("Books", new JArray(brief))));
            }
            else if (method == "GET" && parts.Length == 2 && parts[0] == "book" && books.Any(book => (string)book["ID"] == parts[1]))
            {
                Send(context, 200, books.First(book => (string)book["ID"] == parts[1]));
            }
            else if (method == "GET" && path == "/new")
            {
                Send(context, 200, new JObject(new JProperty("Books", new JArray(books.OrderByDescending(book => (int)book["Year"]).Take(BooksPerPage)))));
            }
            else if (method == "GET" && path == "/top")
            {
                Send(context, 200, new JObject(new JProperty("Books", new JArray(books.OrderByDescending(book => (int)book["Downloads"]).Take(BooksPerPage)))));
            }
            else
            {
                Send(context, 404, new JObject(new JProperty("Error", "Not found: " + method + " " + path)));
            }
        }

        private static void Send(HttpListenerContext context, int status, JToken answer)
        {
            byte[] body = Encoding.UTF8.GetBytes(answer.ToString());
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
        }
    }
}
