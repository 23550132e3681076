// Stand-in for BestHTTP.HTTPRequest, HTTPMethods and OnRequestFinishedDelegate (Best HTTP): a real
// request sent with .NET's HttpClient in the background. The callback runs on the game's thread,
// in the first frame after the answer is in: with the response, or with null when the request failed.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    /// <summary>
    /// Only Post exists in this stub; Best HTTP's HTTPMethods also has Get, Put, Delete and others.
    /// </summary>
    public enum HTTPMethods
    {
        Post
    }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPRequest
    {
        private static readonly HttpClient client = new HttpClient();

        private readonly Uri uri;
        private readonly HTTPMethods methodType;
        private readonly OnRequestFinishedDelegate callback;
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Kept private and only logged here, where Best HTTP exposes the failure as the request's
        /// public Exception property.
        /// </summary>
        private Exception exception;

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            this.uri = uri;
            this.methodType = methodType;
            this.callback = callback;
        }

        public byte[] RawData { get; set; }

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddHeader(string name, string value)
        {
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public void SetHeader(string name, string value)
        {
            headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
            AddHeader(name, value);
        }

        public HTTPRequest Send()
        {
            Task<HTTPResponse> task = SendAsync(BuildMessage());
            Engine.NextFrame(() => Deliver(task));
            return this;
        }

        private HttpRequestMessage BuildMessage()
        {
            var message = new HttpRequestMessage(new HttpMethod(methodType.ToString().ToUpperInvariant()), uri);
            if (RawData != null)
            {
                message.Content = new ByteArrayContent(RawData);
            }
            else if (fields.Count > 0)
            {
                message.Content = new FormUrlEncodedContent(fields);
            }
            foreach (KeyValuePair<string, string> header in headers)
            {
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                {
                    message.Content.Headers.Remove(header.Key);
                    message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            return message;
        }

        private async Task<HTTPResponse> SendAsync(HttpRequestMessage message)
        {
            try
            {
                using (HttpResponseMessage answer = await client.SendAsync(message).ConfigureAwait(false))
                {
                    byte[] data = await answer.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    return new HTTPResponse((int)answer.StatusCode, data);
                }
            }
            catch (Exception e)
            {
                exception = e;
                return null;
            }
            finally
            {
                message.Dispose();
            }
        }

        private void Deliver(Task<HTTPResponse> task)
        {
            if (!task.IsCompleted)
            {
                Engine.NextFrame(() => Deliver(task));
                return;
            }

            if (exception != null)
            {
                Debug.LogWarning("[BestHTTP] " + methodType + " " + uri + " failed: " + exception.Message);
            }
            if (callback != null)
            {
                callback(this, task.Result);
            }
        }
    }
}
