// Stand-in for the servers the Analytics library talks to, none of which can be reached here:
// Google Analytics' collect URL, the funnel/user-behaviour backend (AccumulativeHttpSender),
// the Dravoto backend, the diagnostics API and the settings URL the properties are read from.
// Put it under the HttpClient handed to the library: it keeps each request it receives
// (method, URL, body as text) and answers 200 OK; a GET is answered with the settings JSON.
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Stubs
{
    public class AnalyticsServerStub : HttpMessageHandler
    {
        private readonly string _settingsJson;

        public AnalyticsServerStub(string settingsJson = "{}")
        {
            _settingsJson = settingsJson;
        }

        public ConcurrentQueue<ReceivedRequest> Requests { get; } = new ConcurrentQueue<ReceivedRequest>();

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var body = request.Content == null ? string.Empty : new StreamReader(request.Content.ReadAsStream()).ReadToEnd();
            Requests.Enqueue(new ReceivedRequest(request.Method.Method, request.RequestUri.ToString(), body));

            var response = new HttpResponseMessage(HttpStatusCode.OK);
            if (request.Method == HttpMethod.Get)
            {
                response.Content = new StringContent(_settingsJson);
            }
            return Task.FromResult(response);
        }
    }

    public class ReceivedRequest
    {
        public ReceivedRequest(string method, string url, string body)
        {
            Method = method;
            Url = url;
            Body = body;
        }

        public string Method { get; }
        public string Url { get; }
        public string Body { get; }
    }
}
