using Newtonsoft.Json;
using RestSharp;
using System;
using System.Configuration;
using System.Net;
using System.Threading;

namespace Free_Programming_Books.Design
{
    /// <summary>
    /// Sends the requests of the book data classes to the book service named in App.config.
    /// </summary>
    internal static class BookService
    {
        /// <summary>
        /// Gets a resource of the book service and reads its JSON answer as T. The callback runs
        /// on the thread that made the request, since the screens set their controls in it. A
        /// failed request goes to ExceptionHandler and the callback still gets noAnswer, so no
        /// screen stays busy.
        /// </summary>
        internal static void Request<T>(string resource, T noAnswer, Action<T> callback)
        {
            SynchronizationContext context = SynchronizationContext.Current ?? new SynchronizationContext();
            var client = new RestClient(ConfigurationManager.AppSettings["BookServiceAddress"]);
            var request = new RestRequest(resource, Method.GET);
            client.ExecuteAsync(request, (response) =>
            {
                context.Post(delegate
                {
                    T result = noAnswer;
                    try
                    {
                        if (!response.IsSuccessful)
                        {
                            throw response.ErrorException ?? new WebException("Book service answered " + (int)response.StatusCode + " for " + resource);
                        }
                        result = JsonConvert.DeserializeObject<T>(response.Content);
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.HandleException(ex, true, false, resource);
                    }
                    callback(result);
                }, null);
            });
        }
    }
}
