// Stand-in for RestSharp.Extensions.MonoHttp.HttpUtility, which only RestSharp 105 had and no
// served RestSharp holds. It is compiled into the program (see src/Free_Programming_Books.csproj)
// and has only the member the program calls, handing it on to System.Web.HttpUtility.
using System.Collections.Specialized;

namespace RestSharp.Extensions.MonoHttp
{
    internal static class HttpUtility
    {
        public static NameValueCollection ParseQueryString(string query)
        {
            return System.Web.HttpUtility.ParseQueryString(query);
        }
    }
}
