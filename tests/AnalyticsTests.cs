/*
 * Checks that GAHandler's page view and event hits reach the collector by reading the "collect"
 * lines that the BookService process prints into the shared StandIn's Output. Hit turns each hit's
 * form-encoded body back into a dictionary of parameters.
 */
using Free_Programming_Books.Design;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Xunit;

namespace Free_Programming_Books.Tests
{
    [Collection("Stand-in")]
    public class AnalyticsTests
    {
        private readonly StandIn standIn;

        public AnalyticsTests(StandIn standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>
        /// The next hit of the given type that the stand-in prints. Read without System.Web, whose
        /// HttpUtility puts Mono's web settings in place of App.config's.
        /// </summary>
        private Dictionary<string, string> Hit(string type)
        {
            string line;
            // Waits up to 20 seconds for each line. Other lines, and hits of the other type, are
            // taken from Output and dropped.
            while (standIn.Output.TryTake(out line, 20000))
            {
                if (!line.StartsWith("collect "))
                {
                    continue;
                }
                // Form encoding writes spaces as '+', so '+' becomes a space before unescaping.
                // Encoded '&' and '=' survive the splits.
                Dictionary<string, string> hit = line.Substring("collect ".Length).Split('&').Select(field => field.Split('='))
                    .ToDictionary(field => field[0], field => Uri.UnescapeDataString(field[1].Replace('+', ' ')));
                if (hit["t"] == type)
                {
                    return hit;
                }
            }
            throw new TimeoutException("no " + type + " hit");
        }

        [Fact]
        public void PageViewAndEventReachTheCollectorIntact()
        {
            GAHandler.sendPageViewRequest("Search");
            Dictionary<string, string> pageView = Hit("pageview");
            // Sent only after the page view has been read, so Hit("pageview") cannot take this
            // event from Output and drop it.
            GAHandler.sendEventRequest("Search", "Search Button", "Click", "head first & sql = 1", "1");
            Dictionary<string, string> hitEvent = Hit("event");

            Assert.Equal("1", pageView["v"]);
            Assert.Equal(ConfigurationManager.AppSettings["AnalyticsTrackingId"], pageView["tid"]);
            Assert.Equal("Search", pageView["dp"]);
            Assert.False(string.IsNullOrEmpty(pageView["cid"]));
            // Equal ids show that one clientId serves the whole run.
            Assert.Equal(pageView["cid"], hitEvent["cid"]);
            Assert.Equal("Search", hitEvent["dp"]);
            Assert.Equal("Search Button", hitEvent["ec"]);
            Assert.Equal("Click", hitEvent["ea"]);
            // The '&' and '=' in this label must arrive encoded, or the body would split into
            // wrong fields.
            Assert.Equal("head first & sql = 1", hitEvent["el"]);
            Assert.Equal("1", hitEvent["ev"]);
        }
    }
}
