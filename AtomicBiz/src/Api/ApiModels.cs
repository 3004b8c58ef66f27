namespace Atomic.Api
{
    /// <summary>
    /// The web API's answer to an update check.
    /// </summary>
    public class UpdatesOut
    {
        public string LatestVersion { get; set; }
        public string DownloadURL { get; set; }
    }
}

namespace Atomic.Api.Stats
{
    /// <summary>
    /// The web API's answer to a chart upload: the HTTP status and the server's message.
    /// </summary>
    public class ChartsResponse
    {
        public int Status { get; set; }
        public string Message { get; set; }
    }
}
