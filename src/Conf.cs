/*
 * Supplies the request base URL from the URL_BASE environment variable, or a fixed default when it
 * is unset.
 */
namespace Peldarex.Aws
{
    internal static class Conf
    {
        public static string UrlBase
        {
            get 
            { 
                return System.Environment.GetEnvironmentVariable("URL_BASE") ?? "https://api1.erp-service.example";
            }
        }
    }
}
