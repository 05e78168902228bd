// Stand-in for the servers that the program talks to and that can't be had here: the radio
// stream hosts, the metadata service and the update service. One HTTP server on 127.0.0.1 that
// the program reaches through http_proxy, so requests arrive in absolute form for any host.
//   Streams: GET of a station path streams an endless MP3 of the tracks in tracks/ in turn, each
//   station starting at its own place; HEAD answers 200; http_live.php?i=NAME redirects to /NAME.
//   The tracks are encoded without the bit reservoir, so that a listener can join at any frame.
//   Metadata: POST url and token answers the "Artist - Title" (the track's file name) that the
//   station at url plays now, empty for no station, 403 for a wrong token.
//   Updates: GET ardio_update.php?p=..&v=.. answers whether the version given at start is newer.
// Usage: RadioServer.exe [port] [latest version] [download url] [what's new]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using NAudio.Wave;

public class RadioServer
{
    // The token's prefix and suffix of each program's FetchMeta.
    static readonly string[][] TokenParts =
    {
        new[] { "SUBMIT_PASSWORD_PLACEHOLDER", "SUBMIT_SALT_PLACEHOLDER" },
        new[] { "<TOKEN_PREFIX_PLACEHOLDER>", "<TOKEN_SUFFIX_PLACEHOLDER>" }
    };
    const double AheadSeconds = 3;

    class Track
    {
        public string Title;
        public List<byte[]> Frames = new List<byte[]>();
        public double FrameSeconds, Start;
    }

    readonly List<Track> tracks = new List<Track>();
    readonly double cycleSeconds;
    readonly DateTime started = DateTime.UtcNow;
    readonly TcpListener listener;
    readonly string latestVersion, downloadUrl, whatsNew;

    public RadioServer(int port, string latestVersion, string downloadUrl, string whatsNew, string tracksFolder)
    {
        this.latestVersion = latestVersion;
        this.downloadUrl = downloadUrl;
        this.whatsNew = whatsNew;
        foreach (string file in Directory.GetFiles(tracksFolder, "*.mp3").OrderBy(f => f, StringComparer.Ordinal))
        {
            var track = new Track { Title = Path.GetFileNameWithoutExtension(file), Start = cycleSeconds };
            using (var stream = File.OpenRead(file))
            {
                Mp3Frame frame;
                while ((frame = Mp3Frame.LoadFromStream(stream)) != null)
                {
                    track.Frames.Add(frame.RawData);
                    track.FrameSeconds = (double)frame.SampleCount / frame.SampleRate;
                }
            }
            cycleSeconds += track.Frames.Count * track.FrameSeconds;
            tracks.Add(track);
        }
        listener = new TcpListener(IPAddress.Loopback, port);
        // A server started anew with another version takes the same port at once.
        listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
    }

    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

    public void Start()
    {
        listener.Start();
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
        }) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        listener.Stop();
    }

    static void Main(string[] args)
    {
        var server = new RadioServer(args.Length > 0 ? int.Parse(args[0]) : 8111,
            args.Length > 1 ? args[1] : "1.0.0",
            args.Length > 2 ? args[2] : "http://blog.radioapp.example/ardio/download",
            args.Length > 3 ? args[3] : "Feilrettinger",
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tracks"));
        server.Start();
        Console.WriteLine("Listening on 127.0.0.1:" + server.Port);
        Thread.Sleep(Timeout.Infinite);
    }

    void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            try
            {
                string[] requestLine = ReadLine(stream).Split(' ');
                var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                for (string line = ReadLine(stream); line != ""; line = ReadLine(stream))
                    headers[line.Substring(0, line.IndexOf(':'))] = line.Substring(line.IndexOf(':') + 1).Trim();
                var body = new byte[headers.ContainsKey("Content-Length") ? int.Parse(headers["Content-Length"]) : 0];
                for (int read = 0; read < body.Length;)
                    read += stream.Read(body, read, body.Length - read);
                string method = requestLine[0], target = requestLine[1];
                var uri = new Uri(target.StartsWith("http://") ? target : "http://" + headers["Host"] + target);
                Console.WriteLine(method + " " + uri);
                Answer(stream, method, uri, Encoding.UTF8.GetString(body));
            }
            catch (Exception) { }
        }
    }

    void Answer(Stream stream, string method, Uri uri, string body)
    {
        var query = ParseForm(uri.Query.TrimStart('?'));
        if (method == "POST" && uri.AbsolutePath.EndsWith("/meta/"))
        {
            var form = ParseForm(body);
            string url = form.ContainsKey("url") ? form["url"] : "", token = form.ContainsKey("token") ? form["token"] : "";
            if (!TokenParts.Any(p => Md5(p[0] + url + p[1]) == token))
                Send(stream, "403 Forbidden", "text/plain", "");
            else
                Send(stream, "200 OK", "text/plain; charset=utf-8", NowPlaying(url) ?? "");
        }
        else if (uri.AbsolutePath.EndsWith("/ardio_update.php"))
        {
            Version latest = new Version(latestVersion), given;
            bool isNew = query.ContainsKey("v") && Version.TryParse(query["v"], out given) && latest > given;
            Send(stream, "200 OK", "application/json", "{\"new\":" + (isNew ? "true" : "false") + ",\"version\":\"" + latestVersion +
                "\",\"whatsnew\":\"" + whatsNew.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\",\"url\":\"" + downloadUrl + "\"}");
        }
        else if (uri.AbsolutePath == "/http_live.php" && query.ContainsKey("i"))
            Send(stream, "302 Found", "text/plain", "", "Location: /" + query["i"] + "\r\n");
        else if (!IsStation(uri))
            Send(stream, "404 Not Found", "text/plain", "");
        else if (method == "HEAD")
            Send(stream, "200 OK", "audio/mpeg", null);
        else
            StreamStation(stream, uri);
    }

    static bool IsStation(Uri uri)
    {
        return uri.Scheme == "http" && uri.AbsolutePath.Length > 1 && !uri.AbsolutePath.EndsWith(".php") && !uri.AbsolutePath.StartsWith("/services/");
    }

    /// <summary>
    /// Each station's place in the list of tracks comes from its host and path.
    /// </summary>
    double StationOffset(Uri uri)
    {
        int hash = 0;
        foreach (char c in uri.Host.ToLowerInvariant() + uri.AbsolutePath)
            hash = (hash * 31 + c) % 1000003;
        return tracks[hash % tracks.Count].Start;
    }

    double StationPosition(Uri uri)
    {
        return ((DateTime.UtcNow - started).TotalSeconds + StationOffset(uri)) % cycleSeconds;
    }

    Track TrackAt(double position)
    {
        return tracks.Last(t => t.Start <= position);
    }

    string NowPlaying(string url)
    {
        Uri uri;
        if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || !IsStation(uri))
            return null;
        return TrackAt(StationPosition(uri)).Title;
    }

    /// <summary>
    /// Sends the station's frames from where it is now, a few seconds ahead of real time, until
    /// the listener hangs up.
    /// </summary>
    void StreamStation(Stream stream, Uri uri)
    {
        Send(stream, "200 OK", "audio/mpeg", null);
        double position = StationPosition(uri);
        Track track = TrackAt(position);
        int frame = (int)((position - track.Start) / track.FrameSeconds);
        DateTime begin = DateTime.UtcNow;
        double sent = 0;
        while (true)
        {
            if (frame >= track.Frames.Count)
            {
                track = tracks[(tracks.IndexOf(track) + 1) % tracks.Count];
                frame = 0;
            }
            if (sent > (DateTime.UtcNow - begin).TotalSeconds + AheadSeconds)
            {
                Thread.Sleep(50);
                continue;
            }
            byte[] data = track.Frames[frame++];
            stream.Write(data, 0, data.Length);
            sent += track.FrameSeconds;
        }
    }

    static void Send(Stream stream, string status, string contentType, string body, string extraHeaders = "")
    {
        byte[] content = Encoding.UTF8.GetBytes(body ?? "");
        string head = "HTTP/1.1 " + status + "\r\nContent-Type: " + contentType + "\r\n" + extraHeaders +
            (body == null ? "" : "Content-Length: " + content.Length + "\r\n") + "Connection: close\r\n\r\n";
        byte[] headBytes = Encoding.ASCII.GetBytes(head);
        stream.Write(headBytes, 0, headBytes.Length);
        stream.Write(content, 0, content.Length);
    }

    static string ReadLine(Stream stream)
    {
        var line = new List<byte>();
        for (int b = stream.ReadByte(); b != '\n'; b = stream.ReadByte())
        {
            if (b == -1)
                throw new EndOfStreamException();
            if (b != '\r')
                line.Add((byte)b);
        }
        return Encoding.UTF8.GetString(line.ToArray());
    }

    static Dictionary<string, string> ParseForm(string form)
    {
        var values = new Dictionary<string, string>();
        foreach (string pair in form.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = pair.Split(new[] { '=' }, 2);
            values[Uri.UnescapeDataString(parts[0].Replace('+', ' '))] = parts.Length > 1 ? Uri.UnescapeDataString(parts[1].Replace('+', ' ')) : "";
        }
        return values;
    }

    static string Md5(string input)
    {
        using (var md5 = MD5.Create())
            return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
    }
}
