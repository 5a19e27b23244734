/*
 * Buffers analytics payloads and posts them to one backend URL as a JSON array, either when the
 * buffer reaches the configured chunk size or on demand. The public Send adds each item under a
 * lock and hands a detached batch to the private Send, which serializes it and posts it either
 * blocking or in the background. Dispose flushes what is left synchronously, so items still below
 * the chunk size are also sent.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Analytics.Common
{
    public class AccumulativeHttpSender : IDisposable
    {
        private readonly AnalyticsProperties.AnalyticsProperties _analyticsProperties;
        private readonly HttpClient _httpClient;
        private readonly Uri _analyticsBackendUrl;
        /// <summary>
        /// Pending items, read and changed only while holding _locker.
        /// </summary>
        private readonly List<object> _container = new List<object>();
        private readonly object _locker = new object();

        public AccumulativeHttpSender(
            HttpClient httpClient,
            Uri analyticsBackendUrl,
            AnalyticsProperties.AnalyticsProperties analyticsProperties)
        {
            _httpClient = httpClient;
            _analyticsBackendUrl = analyticsBackendUrl;
            _analyticsProperties = analyticsProperties;
        }

        public void Send(object content, bool sendRightNow = false, bool sendSynchronously = false)
        {
            // When sending is not allowed, the item is dropped rather than buffered.
            if (!_analyticsProperties.AllowedSendToServer)
            {
                return;
            }
            lock (_locker)
            {
                _container.Add(content);

                // With ChunkSize 10, nine calls only buffer and the tenth posts all ten; a
                // ChunkSize of 1 or less posts every item.
                if (sendRightNow ||
                    _container.Count >= _analyticsProperties.ChunkSize)
                {
                    // Copying first lets the buffer be cleared while the outgoing batch stays
                    // intact.
                    var localDataToSend = new List<object>(_container);
                    _container.Clear();
                    Send(localDataToSend, sendSynchronously);
                }
            }
        }

        private void Send(IList<object> container, bool sendSynchronously = false)
        {
            if (container == null) return;
            var settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Include };
            var stringContent = new StringContent(JsonConvert.SerializeObject(container, settings));
            // The blocking path waits for the post; both paths pass a faulted task to
            // HandleErrorMessage.
            if (sendSynchronously)
            {
                var task = _httpClient.PostAsync(_analyticsBackendUrl, stringContent);
                try {
                    task.Wait();
                } catch(AggregateException) {
                    HandleErrorMessage(task);
                }
            }
            else
            {
                _httpClient
                    .PostAsync(_analyticsBackendUrl, stringContent)
                    .ContinueWith(HandleErrorMessage, TaskContinuationOptions.OnlyOnFaulted);
            }
        }

        private void HandleErrorMessage(Task<HttpResponseMessage> responseTask)
        {
        }

        public void Dispose()
        {
            lock (_locker)
            {
                if (_analyticsProperties.AllowedSendToServer && _container.Count > 0)
                    Send(_container, true);
                _container.Clear();
            }
        }
    }
}
