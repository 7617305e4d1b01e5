/*
 * Requests a link to an object that expires at a given time, through a GET on the generar_link
 * route whose last segment is the expiry timestamp. Generar and GenerarAsync share the URL layout
 * and hand back the response body as a string. They return null when the status is not 200 or when
 * an exception occurs, after printing its message.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Http;
using Peldarex.ObusTokenAccess;

namespace Peldarex.Aws
{
    public static class GenerarLink
    { 
        /// <summary>
        /// The expiry is formatted as given, with no time-zone conversion; the T, the .00 fraction
        /// and the Z are literal text, and the invariant culture keeps the separators fixed
        /// whatever the machine's culture.
        /// </summary>
        public static string Generar(string bucketRegion, string bucket, string key, DateTime expiracion)
        { 
            //Generar link expirable; yyyy-MM-dd'T'HH:mm:ss.00Z 
            string url = Conf.UrlBase + "/aws/generar_link/" + bucketRegion + "/" + bucket + "/" + Uri.EscapeDataString(key) + "/" + expiracion.ToString("yyyy-MM-ddTHH:mm:ss.00Z", CultureInfo.InvariantCulture);
            string result = null;
            try
            {
                using (HttpClient client = new Obus().GetHttpClientAuthorized())
                {
                    HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();

                    if (response != null && response.StatusCode == HttpStatusCode.OK)
                    {
                        string content = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        // The body is returned unparsed, so any quoting or whitespace the server
                        // includes stays in the link.
                        result = content;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return result;
        }


        public static async System.Threading.Tasks.Task<string> GenerarAsync(string bucketRegion, string bucket, string key, DateTime expiracion)
        {
            string requestUri = Conf.UrlBase + "/aws/generar_link/" + bucketRegion + "/" + bucket + "/" + Uri.EscapeDataString(key) + "/" + expiracion.ToString("yyyy-MM-ddTHH:mm:ss.00Z", CultureInfo.InvariantCulture);
            string result = null;
            try
            {
                using (HttpClient client = await new Obus().GetHttpClientAuthorizedAsync())
                {
                    HttpResponseMessage response = await client.GetAsync(requestUri);

                    if (response != null && response.StatusCode == HttpStatusCode.OK)
                    {
                        string content = await response.Content.ReadAsStringAsync();
                        result = content;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return result;
        }
    }
}
