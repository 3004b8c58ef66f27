/*
 * Asks the web API for its latest version over HTTP and turns the JSON reply into an UpdatesOut.
 */
using System;
using System.Net.Http;
using Atomic.Api;
using AtomicConst;
using AtomicService;
using Newtonsoft.Json;

namespace Scribbler.ApiCalls
{
    public class Updates
    {
        /// <summary>
        /// The web API's latest version; null when it can't be had.
        /// </summary>
        public UpdatesOut CheckForUpdates()
        {
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    // .Result blocks the calling thread until the reply comes or the ten-second
                    // timeout ends. A timeout, a failed request or bad JSON all end in the catch
                    // below.
                    return JsonConvert.DeserializeObject<UpdatesOut>(client.GetStringAsync(BookService.ApiBaseAddress + "api/updates").Result);
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e, false);
                return null;
            }
        }
    }
}
