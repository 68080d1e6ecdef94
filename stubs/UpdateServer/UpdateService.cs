// Stands in for the maker's update service, which can't be had. It answers
// POST api/Update/IsUpdateAvailableEx with the newest update package that applies to the request,
// and serves the package files with GET packages/<file name>.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using ZENVAREL.Application.Services;

namespace UpdateServer
{
    /// <summary>
    /// HTTP server on 127.0.0.1 that offers the update packages in a folder. Each package file is
    /// named Tag_Scope_Version.extension, for example RapidButton_Public_1.2.0.0.exe. The scopes are
    /// Public, Internal and Developer: a request with an empty scope gets Public packages, Internal
    /// gets Public and Internal ones, Developer gets all three.
    /// </summary>
    public class UpdateService : IDisposable
    {
        private const string PackagePath = "/packages/";

        /// <summary>
        /// Scopes in order: a request sees the packages of its own scope and of the ones before it.
        /// </summary>
        private static readonly string[] s_astrScopes = { "Public", "Internal", "Developer" };

        private readonly HttpListener m_Listener = new HttpListener();
        private readonly string m_strFolder;

        /// <summary>
        /// Create the server.
        /// </summary>
        /// <param name="nPort">Port on 127.0.0.1</param>
        /// <param name="strFolder">Folder holding the update packages</param>
        public UpdateService(int nPort, string strFolder)
        {
            m_strFolder = strFolder;
            BaseAddress = new Uri($"http://127.0.0.1:{nPort}/");
            m_Listener.Prefixes.Add(BaseAddress.ToString());
        }

        /// <summary>
        /// Address the server listens on.
        /// </summary>
        public Uri BaseAddress { get; }

        /// <summary>
        /// Start answering requests.
        /// </summary>
        public void Start()
        {
            m_Listener.Start();
            Task.Run(Listen);
        }

        public void Dispose()
        {
            m_Listener.Close();
        }

        private async Task Listen()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext Context;
                try
                {
                    Context = await m_Listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }

                _ = Task.Run(() => Answer(Context));
            }
        }

        private async Task Answer(HttpListenerContext Context)
        {
            HttpListenerRequest Request = Context.Request;
            HttpListenerResponse Response = Context.Response;
            try
            {
                string strPath = Request.Url.AbsolutePath;
                if (Request.HttpMethod == "POST" && strPath.Equals("/api/Update/IsUpdateAvailableEx", StringComparison.OrdinalIgnoreCase))
                {
                    StreamContent RequestContent = new StreamContent(Request.InputStream);
                    RequestContent.Headers.ContentType = MediaTypeHeaderValue.Parse(Request.ContentType);
                    UpdateRequestDataEx RequestData = await RequestContent.ReadAsAsync<UpdateRequestDataEx>();

                    UpdateRequestResponseEx Answer = FindUpdate(RequestData, new Uri(Request.Url, PackagePath));
                    Console.WriteLine($"Update check: {RequestData.ApplicationTag} {RequestData.InstalledVersion} scope '{RequestData.Scope}' -> {Answer.AvailableVersion?.ToString() ?? "no package"}");

                    ObjectContent<UpdateRequestResponseEx> ResponseContent = new ObjectContent<UpdateRequestResponseEx>(Answer, new XmlMediaTypeFormatter());
                    Response.ContentType = ResponseContent.Headers.ContentType.ToString();
                    await ResponseContent.CopyToAsync(Response.OutputStream);
                }
                else if (Request.HttpMethod == "GET" && strPath.StartsWith(PackagePath, StringComparison.OrdinalIgnoreCase))
                {
                    string strName = Uri.UnescapeDataString(strPath.Substring(PackagePath.Length));
                    string strFile = Path.Combine(m_strFolder, strName);
                    if (TryParsePackage(strName, out _, out _, out _) && File.Exists(strFile))
                    {
                        Console.WriteLine($"Download: {strFile}");
                        using (FileStream fs = File.OpenRead(strFile))
                        {
                            Response.ContentType = "application/octet-stream";
                            Response.ContentLength64 = fs.Length;
                            await fs.CopyToAsync(Response.OutputStream);
                        }
                    }
                    else
                    {
                        Response.StatusCode = 404;
                    }
                }
                else
                {
                    Response.StatusCode = 404;
                }
                Response.Close();
            }
            catch (Exception ex)
            {
                // The client may go away during a download, for example when it cancels it.
                Console.WriteLine($"{Request.HttpMethod} {Request.Url}: {ex.Message}");
                Response.Abort();
            }
        }

        /// <summary>
        /// Answer with the newest package of the application that the request's scope may see.
        /// Its version may be the installed one or older; then the client stays up to date. With no
        /// such package the answer has no sources.
        /// </summary>
        private UpdateRequestResponseEx FindUpdate(UpdateRequestDataEx RequestData, Uri uriPackages)
        {
            int nRequestScope = ScopeRank(string.IsNullOrEmpty(RequestData.Scope) ? s_astrScopes[0] : RequestData.Scope);

            var Newest = Directory.GetFiles(m_strFolder)
                .Select(strFile => TryParsePackage(Path.GetFileName(strFile), out string strTag, out string strScope, out Version v)
                    ? new { Name = Path.GetFileName(strFile), Tag = strTag, Scope = strScope, Version = v }
                    : null)
                .Where(p => p != null && string.Equals(p.Tag, RequestData.ApplicationTag, StringComparison.OrdinalIgnoreCase)
                    && (string.Equals(p.Scope, RequestData.Scope, StringComparison.OrdinalIgnoreCase)
                        || (ScopeRank(p.Scope) >= 0 && ScopeRank(p.Scope) <= nRequestScope)))
                .OrderByDescending(p => p.Version)
                .FirstOrDefault();

            UpdateRequestResponseEx Answer = new UpdateRequestResponseEx { Sources = new System.Collections.Generic.List<Uri>() };
            if (Newest != null)
            {
                Uri uriPackage = new Uri(uriPackages, Uri.EscapeDataString(Newest.Name));
                Answer.AvailableVersion = Newest.Version;
                Answer.LatestVersion = Newest.Version;
                Answer.UpdateFilename = Newest.Name;
                Answer.Sources.Add(uriPackage);
                Answer.DefaultDownloadSource = uriPackage;
            }
            return Answer;
        }

        private static int ScopeRank(string strScope)
        {
            return Array.FindIndex(s_astrScopes, s => string.Equals(s, strScope, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Split a package file name Tag_Scope_Version.extension into its parts.
        /// </summary>
        private static bool TryParsePackage(string strFileName, out string strTag, out string strScope, out Version v)
        {
            string[] astrParts = Path.GetFileNameWithoutExtension(strFileName).Split('_');
            strTag = string.Join("_", astrParts.Take(astrParts.Length - 2));
            strScope = astrParts.Length >= 3 ? astrParts[astrParts.Length - 2] : null;
            v = null;
            return astrParts.Length >= 3 && strFileName == Path.GetFileName(strFileName) && Path.HasExtension(strFileName)
                && Version.TryParse(astrParts[astrParts.Length - 1], out v);
        }
    }
}
