// Stand-in for YouTube's web servers: answers, on 127.0.0.1, the requests the YoutubeExplode
// package makes for a video's details and captions, for the made-up videos in videos.json.
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Solvador.Host;

/// <summary>
/// A small HTTP server with the videos of a data file. An id the file lacks is answered as an
/// unavailable video.
/// </summary>
public sealed class YouTubeStandIn
{
    readonly HttpListener _listener = new();
    readonly Dictionary<string, StandInVideo> _videos;

    /// <summary>The address to give the app, such as http://127.0.0.1:40123/.</summary>
    public string Address { get; }

    YouTubeStandIn(string dataFile)
    {
        _videos = JsonSerializer.Deserialize<List<StandInVideo>>(File.ReadAllText(dataFile), JsonOptions)!
            .ToDictionary(v => v.Id);

        // A free port, asked of the system, so two runs never collide.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();

        Address = $"http://127.0.0.1:{port}/";
        _listener.Prefixes.Add(Address);
    }

    static readonly JsonSerializerOptions JsonOptions = new() { PropertyNameCaseInsensitive = true };

    /// <summary>Starts serving the videos of <paramref name="dataFile"/> (videos.json beside the
    /// program by default) in the background.</summary>
    public static YouTubeStandIn Start(string? dataFile = null)
    {
        var server = new YouTubeStandIn(dataFile ?? Path.Combine(AppContext.BaseDirectory, "videos.json"));
        server._listener.Start();
        _ = Task.Run(server.ServeAsync);
        return server;
    }

    async Task ServeAsync()
    {
        while (_listener.IsListening)
        {
            var context = await _listener.GetContextAsync();
            try
            {
                await AnswerAsync(context);
            }
            catch (Exception e)
            {
                context.Response.StatusCode = 500;
                await WriteAsync(context.Response, "text/plain", e.Message);
            }
        }
    }

    async Task AnswerAsync(HttpListenerContext context)
    {
        var request = context.Request;
        var query = request.QueryString;
        switch (request.Url!.AbsolutePath)
        {
            case "/watch":
                await WriteAsync(context.Response, "text/html", WatchPage(query["v"]));
                break;

            case "/sw.js_data":
                // Visitor data sits at [0][2][0][0][13] of this answer.
                var visitor = new JsonArray(Enumerable.Range(0, 13).Select(_ => (JsonNode?)null).Append("CgtTdGFuZEluVmlzaXRvcg").ToArray());
                var body = new JsonArray(new JsonArray(null, null, new JsonArray(new JsonArray(visitor))));
                await WriteAsync(context.Response, "application/json", ")]}'\n" + body.ToJsonString());
                break;

            case "/youtubei/v1/player":
                using (var reader = new StreamReader(request.InputStream))
                {
                    var asked = JsonNode.Parse(await reader.ReadToEndAsync())?["videoId"]?.GetValue<string>();
                    await WriteAsync(context.Response, "application/json", PlayerResponse(asked).ToJsonString());
                }
                break;

            case "/api/timedtext":
                await WriteAsync(context.Response, "text/xml", TimedText(query["v"], query["lang"], query["kind"] == "asr"));
                break;

            default:
                context.Response.StatusCode = 404;
                await WriteAsync(context.Response, "text/plain", "Not found");
                break;
        }
    }

    /// <summary>The watch page: the og:url tag is what marks a video as available.</summary>
    string WatchPage(string? id)
    {
        // Unlike YouTube's real watch page, which carries far more markup and data, this page
        // holds only an og:url meta tag and only for ids in the data file, e.g. ?v=abc gives that
        // tag when abc is listed and a bare head otherwise.
        var head = id is not null && _videos.ContainsKey(id)
            ? $"<meta property=\"og:url\" content=\"https://www.youtube.com/watch?v={id}\">"
            : "";
        return $"<!DOCTYPE html><html><head><title>YouTube</title>{head}</head><body><div id=\"player\"></div></body></html>";
    }

    JsonObject PlayerResponse(string? id)
    {
        if (id is null || !_videos.TryGetValue(id, out var video))
            return new JsonObject { ["playabilityStatus"] = new JsonObject { ["status"] = "ERROR", ["reason"] = "This video is unavailable" } };

        var tracks = new JsonArray(video.Tracks.Select(track => (JsonNode)new JsonObject
        {
            // Each caption URL points back at this server's /api/timedtext and carries only v,
            // lang and, for speech-recognised tracks, kind=asr, whereas YouTube gives its own
            // caption addresses.
            ["baseUrl"] = $"{Address}api/timedtext?v={id}&lang={track.Code}{(track.Auto ? "&kind=asr" : "")}",
            ["languageCode"] = track.Code,
            ["name"] = new JsonObject { ["simpleText"] = track.Auto ? track.Name + " (auto-generated)" : track.Name },
            ["vssId"] = (track.Auto ? "a." : ".") + track.Code,
        }).ToArray());

        // Unlike YouTube, which fills these from the video, keywords and description are always
        // empty, the view count is always "0" and the single thumbnail is always 320 by 180.
        return new JsonObject
        {
            ["playabilityStatus"] = new JsonObject { ["status"] = "OK" },
            ["videoDetails"] = new JsonObject
            {
                ["videoId"] = id,
                ["title"] = video.Title,
                ["author"] = video.Channel,
                ["channelId"] = video.ChannelId,
                ["lengthSeconds"] = video.LengthSeconds.ToString(),
                ["thumbnail"] = new JsonObject
                {
                    ["thumbnails"] = new JsonArray(new JsonObject
                    {
                        ["url"] = $"https://i.ytimg.com/vi/{id}/mqdefault.jpg", ["width"] = 320, ["height"] = 180,
                    }),
                },
                ["keywords"] = new JsonArray(),
                ["shortDescription"] = "",
                ["viewCount"] = "0",
            },
            ["microformat"] = new JsonObject
            {
                ["playerMicroformatRenderer"] = new JsonObject { ["uploadDate"] = video.UploadDate + "T00:00:00+00:00" },
            },
            ["captions"] = new JsonObject
            {
                ["playerCaptionsTracklistRenderer"] = new JsonObject { ["captionTracks"] = tracks },
            },
        };
    }

    /// <summary>The track's lines, four seconds each.</summary>
    string TimedText(string? id, string? language, bool auto)
    {
        var lines = id is not null && _videos.TryGetValue(id, out var video)
            ? video.Tracks.FirstOrDefault(t => t.Code == language && t.Auto == auto)?.Lines ?? []
            : [];
        var body = new StringBuilder();
        // Each line gets a fixed four-second slot, whereas real tracks carry their own timings:
        // the third line starts at t=8000 and lasts d=4000.
        for (var i = 0; i < lines.Count; i++)
            body.Append($"<p t=\"{i * 4000}\" d=\"4000\">{SecurityElement.Escape(lines[i])}</p>");
        return $"<?xml version=\"1.0\" encoding=\"utf-8\" ?><timedtext format=\"3\"><body>{body}</body></timedtext>";
    }

    static async Task WriteAsync(HttpListenerResponse response, string type, string text)
    {
        var bytes = Encoding.UTF8.GetBytes(text);
        response.ContentType = type + "; charset=utf-8";
        response.ContentLength64 = bytes.Length;
        await response.OutputStream.WriteAsync(bytes);
        response.Close();
    }

    /// <summary>A video of the data file.</summary>
    sealed record StandInVideo(string Id, string Title, string Channel, string ChannelId, int LengthSeconds,
        string UploadDate, List<StandInTrack> Tracks);

    /// <summary>A caption track: made by hand, or by speech recognition when Auto.</summary>
    sealed record StandInTrack(string Code, string Name, bool Auto, List<string> Lines);
}
