using RestSharp;
using System;
using System.Configuration;

namespace Free_Programming_Books.Design
{
    /// <summary>
    /// Sends page views and events as analytics hits (Measurement Protocol) to the collector
    /// named in App.config.
    /// </summary>
    public static class GAHandler
    {
        /// <summary>
        /// One client id for the whole run.
        /// </summary>
        private static readonly string clientId = Guid.NewGuid().ToString();

        public static void sendPageViewRequest(string page)
        {
            sendHit("pageview", page, null, null, null, null);
        }

        public static void sendEventRequest(string page, string category, string action, string label, string value)
        {
            sendHit("event", page, category, action, label, value);
        }

        /// <summary>
        /// Posts one hit, URL-encoded, without waiting for the answer. A failed hit must not stop
        /// the screen that sent it, so nothing is thrown.
        /// </summary>
        private static void sendHit(string type, string page, string category, string action, string label, string value)
        {
            try
            {
                var client = new RestClient(ConfigurationManager.AppSettings["AnalyticsCollectorAddress"]);
                var request = new RestRequest(Method.POST);
                request.AddParameter("v", "1");
                request.AddParameter("tid", ConfigurationManager.AppSettings["AnalyticsTrackingId"]);
                request.AddParameter("cid", clientId);
                request.AddParameter("t", type);
                request.AddParameter("dp", page);
                if (type == "event")
                {
                    request.AddParameter("ec", category);
                    request.AddParameter("ea", action);
                    request.AddParameter("el", label);
                    request.AddParameter("ev", value);
                }
                client.ExecuteAsync(request, (response) => { });
            }
            catch (Exception)
            {
                // analytics are never worth a failed screen
            }
        }
    }
}
