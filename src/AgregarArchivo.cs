/*
 * Uploads a local file to the remote service by POSTing it as multipart form data to the
 * agregar_archivo route, built from Conf.UrlBase, the region, the bucket and the escaped key.
 * Agregar and AgregarAsync build the same request and differ only in blocking versus awaiting.
 * Both report the outcome as a bool and never let an exception escape: any failure is written to
 * the console and yields false.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using Peldarex.ObusTokenAccess;

namespace Peldarex.Aws
{
    public static class AgregarArchivo
    {
        /// <summary>
        /// Returns true only when the response status is exactly 200, so a 201 or 204 from the
        /// server still yields false.
        /// </summary>
        public static bool Agregar(string bucketRegion, string bucket, string key, string filePath)
        {
            // EscapeDataString turns every slash in the key into %2F, so a key such as docs/a
            // b.pdf travels as one segment, docs%2Fa%20b.pdf; region and bucket are appended
            // unescaped.
            string url = Conf.UrlBase + "/aws/agregar_archivo/" + bucketRegion + "/" + bucket + "/" + Uri.EscapeDataString(key);
            bool result = false;
            try
            {
                using (HttpClient client = new Obus().GetHttpClientAuthorized())
                {
                    using (MultipartFormDataContent form = new MultipartFormDataContent())
                    {
                        using (FileStream fs = File.OpenRead(filePath))
                        {
                            using (StreamContent streamContent = new StreamContent(fs))
                            {
                                // The whole file is read into a byte array before sending, so
                                // memory use grows with the file size.
                                using (ByteArrayContent fileContent = new ByteArrayContent(streamContent.ReadAsByteArrayAsync().GetAwaiter().GetResult()))
                                {
                                    fileContent.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/octet-stream");
                                    // The part is named "file" and carries only the file name, so
                                    // C:\tmp\a.pdf is sent as a.pdf.
                                    form.Add(fileContent, "file", Path.GetFileName(filePath));
                                    HttpResponseMessage response = client.PostAsync(url, form).GetAwaiter().GetResult();
                                    result = response != null && response.StatusCode == HttpStatusCode.OK;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Missing files, network errors and exceptions thrown while getting the client
                // from Obus all end here, leaving result false.
                Console.WriteLine(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Awaits each step instead of blocking, with the same URL, form layout and
        /// true-only-on-200 rule as Agregar.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> AgregarAsync(string bucketRegion, string bucket, string key, string filePath)
        {
            string requestUri = Conf.UrlBase + "/aws/agregar_archivo/" + bucketRegion + "/" + bucket + "/" + Uri.EscapeDataString(key);
            bool result = false;
            try
            {
                using (HttpClient client = await new Obus().GetHttpClientAuthorizedAsync())
                {
                    using (MultipartFormDataContent form = new MultipartFormDataContent())
                    {
                        using (FileStream fs = File.OpenRead(filePath))
                        {
                            using (StreamContent streamContent = new StreamContent(fs))
                            {
                                using (ByteArrayContent fileContent = new ByteArrayContent(await streamContent.ReadAsByteArrayAsync()))
                                {
                                    fileContent.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/octet-stream");
                                    form.Add(fileContent, "file", Path.GetFileName(filePath));
                                    HttpResponseMessage response = await client.PostAsync(requestUri, form);
                                    result = response != null && response.StatusCode == HttpStatusCode.OK;
                                }
                            }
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
