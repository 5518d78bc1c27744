using System.Text.Json;

namespace Base.UIService.Http
{
    // Sends a request to an outside JSON API and reads its answer as T (the API's envelope, whose .Data
    // the callers read).
    public class ExternalHttpClient
    {
        private readonly HttpClient httpClient;

        public ExternalHttpClient(HttpClient httpClient)
        {
            this.httpClient = httpClient;
        }

        public async Task<T> SendAsync<T>(HttpRequestMessage request)
        {
            using HttpResponseMessage response = await httpClient.SendAsync(request);
            // Any non-success status throws HttpRequestException before the body is read.
            response.EnsureSuccessStatusCode();
            string json = await response.Content.ReadAsStringAsync();
            // A literal null JSON body returns null for reference types.
            return JsonSerializer.Deserialize<T>(json);
        }
    }
}
