/*
 * Fetches the bucket names for a region from the listar_buckets route and returns them as a list
 * of strings. The response is read as a JSON array of objects, and only the bucketName property of
 * each one is kept. Solicitar blocks and SolicitarAsync awaits. Both start from an empty list, so
 * a non-200 status or an early failure yields an empty result rather than null.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Peldarex.ObusTokenAccess;

namespace Peldarex.Aws
{
    public static class ListarBuckets
    {
        public static List<string> Solicitar(string bucketRegion)
        {
            string url = Conf.UrlBase + "/aws/listar_buckets/" + bucketRegion;
            List<string> result = new List<string>();
            try
            {
                using (HttpClient client = new Obus().GetHttpClientAuthorized())
                {
                    HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();

                    if (response != null && response.StatusCode == HttpStatusCode.OK)
                    {
                        string content = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        // Each array element comes back as a Newtonsoft token, and ToString
                        // re-serializes it so that JObject.Parse can read it again.
                        var objects = JsonConvert.DeserializeObject<List<object>>(content);
                        foreach (var elemento in objects)
                        {
                            JObject jObject = JObject.Parse(elemento.ToString());
                            // An element without bucketName adds a null entry. An element that is
                            // not an object makes Parse throw, and names already added stay in the
                            // list, so a failure at the third element returns two names.
                            result.Add(jObject.Value<string>("bucketName"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A JSON body of null also lands here, because the foreach over a null list
                // throws.
                Console.WriteLine(ex.Message);
            }
            return result;
        }


        public static async System.Threading.Tasks.Task<List<string>> SolicitarAsync(string bucketRegion)
        {
            string requestUri = Conf.UrlBase + "/aws/listar_buckets/" + bucketRegion;
            List<string> result = new List<string>();
            try
            {
                using (HttpClient client = await new Obus().GetHttpClientAuthorizedAsync())
                {
                    HttpResponseMessage response = await client.GetAsync(requestUri);

                    if (response != null && response.StatusCode == HttpStatusCode.OK)
                    {
                        string content = await response.Content.ReadAsStringAsync();
                        var objects = JsonConvert.DeserializeObject<List<object>>(content);
                        foreach (var elemento in objects)
                        {
                            JObject jObject = JObject.Parse(elemento.ToString());
                            result.Add(jObject.Value<string>("bucketName"));
                        }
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
