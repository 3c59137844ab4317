// Stand-in for the maker's servers: one small HTTP server on 127.0.0.1 that answers the product
// list, the kit download addresses, the banners and the update list from its data folder, and
// serves the files they point at.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ProductServer
{
    public sealed class ProductServer : IDisposable
    {
        // What the client signs with; see UrlConfig, GetKitDownloadsMgr, BannerMgr and UpdateMgr.
        private const string KitCanonicalUrl = "https://api.toolkit-vendor.example/toolkit/kitdownload";
        private const string KitKey = "ynFiOt3MlF";
        private const string BannerSuffix = "Talveno";
        private const string UpdateKey = "<UPDATE_KEY>";

        private readonly string _data;
        private readonly HttpListener _listener = new HttpListener();
        private Thread _thread;

        public ProductServer(string dataFolder, int port)
        {
            _data = dataFolder;
            BaseUrl = $"http://127.0.0.1:{port}";
            _listener.Prefixes.Add(BaseUrl + "/");
        }

        public string BaseUrl { get; }

        public void Start()
        {
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            try
            {
                if (path == "/toolkit/recommend_info.dat")
                    Send(context, ZipOf(Path.Combine(_data, "recommend_info.dat")), "application/zip");
                else if (path == "/toolkit/kitdownload")
                    SendJson(context, KitAddress(request));
                else if (path == "/banner")
                    SendJson(context, Banners(request));
                else if (path.StartsWith("/update/"))
                    SendJson(context, Updates(path.Substring("/update/".Length).Split('/')));
                else if (path.StartsWith("/files/") && DataFile(path.Substring("/files/".Length)) is string file)
                    Send(context, File.ReadAllBytes(file), "application/octet-stream");
                else
                    Send(context, null, null, 404);
            }
            catch (Exception ex)
            {
                Send(context, Encoding.UTF8.GetBytes(ex.Message), "text/plain", 500);
            }
        }

        /// <summary>The kit's package address for a pid whose request carries the right signature.</summary>
        private object KitAddress(HttpListenerRequest request)
        {
            string pid = request.QueryString["pid"];
            if (request.QueryString["sign"] != Md5($"{KitCanonicalUrl}?pid={pid}&key={KitKey}"))
                return new { Status = 403, Msg = "bad sign", Data = "" };
            string package = Directory.GetFiles(Path.Combine(_data, "kits"), pid + ".*").FirstOrDefault();
            if (package == null)
                return new { Status = 404, Msg = "no kit for " + pid, Data = "" };
            return new { Status = 200, Msg = "ok", Data = FileUrl("kits/" + Path.GetFileName(package)) };
        }

        /// <summary>The banners listed for the product, each image pointed at this server.</summary>
        private object Banners(HttpListenerRequest request)
        {
            string id = request.QueryString["id"];
            if (request.QueryString["t"] != Md5($"{id}_{request.QueryString["ts"]}_{BannerSuffix}"))
                return new object[0];
            var list = JArray.Parse(File.ReadAllText(Path.Combine(_data, "banners.json")));
            return list.Where(b => (string)b["pid"] == id)
                .Select(b => new
                {
                    banner_url = FileUrl("banners/" + (string)b["image"]),
                    jump_url = (string)b["jump_url"],
                    sort = (int)b["sort"]
                }).ToList();
        }

        /// <summary>
        /// The update list for /update/{userType}/{state}/{pid}/{sign}: every listed package with
        /// its address, length and MD5 taken from the file.
        /// </summary>
        private object Updates(string[] parts)
        {
            if (parts.Length != 4 || parts[3] != Md5("SIGN_PREFIX" + parts[0] + "SIGN_SEPARATOR" + UpdateKey))
                return new object[0];
            var list = JArray.Parse(File.ReadAllText(Path.Combine(_data, "updates.json")));
            return list.Select(u =>
            {
                string file = Path.Combine(_data, "updates", (string)u["file"]);
                return new Dictionary<string, object>
                {
                    ["NeedUpdate"] = true,
                    ["Pid"] = (int)u["pid"],
                    ["Version"] = (string)u["version"],
                    ["What's News"] = (string)u["whats_new"],
                    ["Release Date"] = File.GetLastWriteTimeUtc(file),
                    ["DownloadURL"] = FileUrl("updates/" + (string)u["file"]),
                    ["FileSize"] = new FileInfo(file).Length,
                    ["MD5"] = Md5(File.ReadAllBytes(file)),
                    ["LanchApplication"] = (string)u["launch"]
                };
            }).ToList();
        }

        private string FileUrl(string relative) => BaseUrl + "/files/" + relative;

        private string DataFile(string relative)
        {
            string full = Path.GetFullPath(Path.Combine(_data, relative));
            return full.StartsWith(Path.GetFullPath(_data)) && File.Exists(full) ? full : null;
        }

        private static byte[] ZipOf(string file)
        {
            using (var memory = new MemoryStream())
            {
                using (var archive = new ZipArchive(memory, ZipArchiveMode.Create, true))
                {
                    ZipArchiveEntry entry = archive.CreateEntry(Path.GetFileName(file));
                    using (Stream stream = entry.Open())
                    {
                        byte[] content = File.ReadAllBytes(file);
                        stream.Write(content, 0, content.Length);
                    }
                }
                return memory.ToArray();
            }
        }

        private static void SendJson(HttpListenerContext context, object value)
        {
            Send(context, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value)), "application/json");
        }

        private static void Send(HttpListenerContext context, byte[] body, string contentType, int status = 200)
        {
            HttpListenerResponse response = context.Response;
            response.StatusCode = status;
            if (body != null)
            {
                response.ContentType = contentType;
                response.ContentLength64 = body.Length;
                if (context.Request.HttpMethod != "HEAD")
                    response.OutputStream.Write(body, 0, body.Length);
            }
            response.Close();
        }

        private static string Md5(string text) => Md5(Encoding.UTF8.GetBytes(text));

        private static string Md5(byte[] data)
        {
            using (MD5 md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(data).Select(b => b.ToString("x2")));
        }
    }
}
