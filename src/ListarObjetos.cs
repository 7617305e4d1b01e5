/*
 * Lists the objects under a key in a bucket with a GET on the listar_objetos route, the key
 * escaped into one segment, and reads the body as a JSON array of strings. Solicitar blocks and
 * SolicitarAsync awaits. Unlike ListarDirectorios, a non-200 status is not reported: the result
 * stays the empty starting list, as it does after an exception, whose message is printed.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json;
using Peldarex.ObusTokenAccess;

namespace Peldarex.Aws
{
    public static class ListarObjetos
    {
        public static List<string> Solicitar(string bucketRegion, string bucket, string key)
        {
            // A prefix such as facturas/ is sent as facturas%2F.
            string url = Conf.UrlBase + "/aws/listar_objetos/" + bucketRegion + "/" + bucket + "/" + Uri.EscapeDataString(key);
            List<string>result = new List<string>();
            try
            {
                using (HttpClient client = new Obus().GetHttpClientAuthorized())
                {
                    HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();

                    if (response != null && response.StatusCode == HttpStatusCode.OK)
                    {
                        string content = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        // The server's array replaces the starting list outright. A JSON body of
                        // null returns null, and an object element makes deserialization throw,
                        // which leaves the empty list.
                        result = JsonConvert.DeserializeObject<List<string>>(content);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return result;
        }

        public static async System.Threading.Tasks.Task<List<string>> SolicitarAsync(string bucketRegion, string bucket, string key)
        {
            string requestUri = Conf.UrlBase + "/aws/listar_objetos/" + bucketRegion + "/" + bucket + "/" + Uri.EscapeDataString(key);
            List<string>result = new List<string>();
            try
            {
                using (HttpClient client = await new Obus().GetHttpClientAuthorizedAsync())
                {
                    HttpResponseMessage response = await client.GetAsync(requestUri);

                    if (response != null && response.StatusCode == HttpStatusCode.OK)
                    {
                        string content = await response.Content.ReadAsStringAsync();
                        result = JsonConvert.DeserializeObject<List<string>>(content);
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
