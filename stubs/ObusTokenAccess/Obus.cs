// Stand-in for the sign-in library Peldarex.ObusTokenAccess, which can't be had here: it hands out
// a plain HttpClient, with no token, so that the library's calls can run.
using System.Net.Http;
using System.Threading.Tasks;

namespace Peldarex.ObusTokenAccess
{
    public class Obus
    {
        public HttpClient GetHttpClientAuthorized()
        {
            return new HttpClient();
        }

        public Task<HttpClient> GetHttpClientAuthorizedAsync()
        {
            return Task.FromResult(GetHttpClientAuthorized());
        }
    }
}
