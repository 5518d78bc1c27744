/*
 * Wraps the named client for JSON calls: Get and Post send the request and hand the response to
 * Read. Read throws on a non-success status and returns the type's default for 204 No Content
 * instead of parsing an empty body.
 */
using System.Net;
using System.Net.Http.Json;

namespace Base.UIService.Http
{
    // JSON GET/POST over the app's named HttpClient "Membership.Server".
    public class MyHttpClient
    {
        private readonly HttpClient httpClient;

        public MyHttpClient(IHttpClientFactory factory)
        {
            httpClient = factory.CreateClient("Membership.Server");
        }

        public async Task<T> Get<T>(string uri)
        {
            return await Read<T>(await httpClient.GetAsync(uri));
        }

        public async Task<TResult> Post<TResult, TBody>(string uri, TBody body)
        {
            return await Read<TResult>(await httpClient.PostAsJsonAsync(uri, body));
        }

        private static async Task<T> Read<T>(HttpResponseMessage response)
        {
            response.EnsureSuccessStatusCode();
            if (response.StatusCode == HttpStatusCode.NoContent)
                return default;
            return await response.Content.ReadFromJsonAsync<T>();
        }
    }
}
