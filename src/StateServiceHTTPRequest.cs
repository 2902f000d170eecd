/*
 * Makes one blocking POST to the state service and reports it through CallSuccess or CallFailed.
 * The reply body and the HTTP status name are wrapped in StateServiceEventData before either
 * handler runs. Connection errors and timeouts instead give data whose status is the exception
 * message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using DeepThought;
using UnityEngine;

/// <summary>
/// POSTs dataString to the service's method, with Header as HTTP headers; a 2xx reply fires
/// CallSuccess, any other reply or an unreachable service CallFailed.
/// </summary>
public class StateServiceHTTPRequest : MonoBehaviour
{
    private static readonly HttpClient _client = new HttpClient();

    public string method;
    public Dictionary<string, string> Header;
    public string dataString;
    public Neuron methodConfig;
    public LUFConfig config;

    public event StateServiceEvent CallSuccess;
    public event StateServiceEvent CallFailed;

    public void startRequest(bool encryption)
    {
        // config.url has no scheme, so encryption only chooses https or http, and method is
        // appended as it is, so url needs its trailing slash.
        var message = new HttpRequestMessage(HttpMethod.Post, (encryption ? "https://" : "http://") + config.url + method);
        message.Content = new StringContent(dataString ?? string.Empty);
        if (Header != null)
        {
            foreach (var entry in Header)
            {
                message.Headers.TryAddWithoutValidation(entry.Key, entry.Value);
            }
        }

        StateServiceEventData eData;
        bool success = false;
        try
        {
            using (HttpResponseMessage response = _client.Send(message))
            {
                success = response.IsSuccessStatusCode;
                // The status text comes from the enum name, so a 401 reply gives "Unauthorized".
                eData = new StateServiceEventData(null, new StreamReader(response.Content.ReadAsStream()).ReadToEnd(), response.StatusCode.ToString());
            }
        }
        catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
        {
            Debug.LogWarning("State service call " + method + " failed: " + e.Message);
            eData = new StateServiceEventData(null, string.Empty, e.Message);
        }

        // Other exceptions escape and fire neither event; with no subscriber, the result is
        // dropped.
        StateServiceEvent handler = success ? CallSuccess : CallFailed;
        if (handler != null)
        {
            handler(eData);
        }
    }
}
