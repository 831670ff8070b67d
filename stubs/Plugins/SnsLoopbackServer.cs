// Stand-in for the Amazon SNS service endpoint (no AWS here): a small HTTP responder on 127.0.0.1 that the real
// AWS SDK client can be pointed at (ServiceURL). It answers the SNS Query-protocol action CreatePlatformEndpoint
// with an endpoint ARN derived from the platform application ARN and the device token; any other action gets an
// AWS-style error (400). Every request's form fields are recorded.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;

public class SnsLoopback : IDisposable
{
    private const string Xmlns = "http://sns.amazonaws.com/doc/2010-03-31/";

    private HttpListener listener;
    private readonly List<Dictionary<string, string>> requests = new List<Dictionary<string, string>>();

    /// <summary>The base URL to give the SDK as ServiceURL, e.g. http://127.0.0.1:41234/.</summary>
    public string ServiceUrl { get; private set; }

    /// <summary>Form fields of every request received so far (Action, PlatformApplicationArn, Token, ...).</summary>
    public IReadOnlyList<Dictionary<string, string>> Requests
    {
        get
        {
            lock (requests)
            {
                return requests.ToArray();
            }
        }
    }

    public void Start()
    {
        for (int attempt = 0; ; attempt++)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string url = "http://127.0.0.1:" + port + "/";
            HttpListener candidate = new HttpListener();
            candidate.Prefixes.Add(url);
            try
            {
                candidate.Start();
            }
            catch (HttpListenerException) when (attempt < 5)
            {
                candidate.Close();
                continue;
            }
            listener = candidate;
            ServiceUrl = url;
            break;
        }
        HttpListener running = listener;
        Task.Run(() => Serve(running));
    }

    public void Stop()
    {
        if (listener != null)
        {
            listener.Close();
            listener = null;
        }
    }

    public void Dispose()
    {
        Stop();
    }

    private async Task Serve(HttpListener running)
    {
        while (running.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await running.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            try
            {
                Answer(context);
            }
            catch (Exception)
            {
                // The client went away; nothing to answer.
            }
        }
    }

    private void Answer(HttpListenerContext context)
    {
        string body;
        using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
        {
            body = reader.ReadToEnd();
        }
        NameValueCollection form = HttpUtility.ParseQueryString(body);
        NameValueCollection query = context.Request.QueryString;
        Dictionary<string, string> fields = new Dictionary<string, string>();
        foreach (NameValueCollection source in new[] { query, form })
        {
            foreach (string key in source.AllKeys)
            {
                if (key != null)
                {
                    fields[key] = source[key];
                }
            }
        }
        lock (requests)
        {
            requests.Add(fields);
        }

        string requestId = Guid.NewGuid().ToString();
        // Real SNS rejects requests without a valid AWS signature and checks that the platform
        // application exists. Here credentials are never checked, and any well-formed app ARN with
        // a non-empty token is accepted.
        fields.TryGetValue("Action", out string action);
        fields.TryGetValue("PlatformApplicationArn", out string appArn);
        fields.TryGetValue("Token", out string token);
        string[] arnParts = (appArn ?? "").Split(':');
        int status;
        string xml;
        if (action == "CreatePlatformEndpoint" && !string.IsNullOrEmpty(token) && arnParts.Length == 6
            && arnParts[0] == "arn" && arnParts[5].StartsWith("app/", StringComparison.Ordinal))
        {
            // arn:aws:sns:REGION:ACCOUNT:app/PLATFORM/APP -> arn:aws:sns:REGION:000000000000:endpoint/PLATFORM/APP/ID
            string endpointArn = "arn:aws:sns:" + arnParts[3] + ":000000000000:endpoint/" + arnParts[5].Substring(4) + "/"
                + EndpointId(token);
            // Real SNS puts the endpoint under the application's own account, assigns its own
            // endpoint id and keeps Attributes such as CustomUserData. Here the account is fixed,
            // the id comes from a token hash, and those attributes are ignored.
            status = 200;
            xml = "<CreatePlatformEndpointResponse xmlns=\"" + Xmlns + "\"><CreatePlatformEndpointResult><EndpointArn>"
                + SecurityElement.Escape(endpointArn) + "</EndpointArn></CreatePlatformEndpointResult><ResponseMetadata>"
                + "<RequestId>" + requestId + "</RequestId></ResponseMetadata></CreatePlatformEndpointResponse>";
        }
        else if (action == "CreatePlatformEndpoint")
        {
            status = 400;
            xml = Error("InvalidParameter", "Invalid parameter: PlatformApplicationArn or Token", requestId);
        }
        else
        {
            status = 400;
            xml = Error("InvalidAction", "The action " + (action ?? "(none)") + " is not valid for this endpoint.", requestId);
        }

        byte[] bytes = Encoding.UTF8.GetBytes(xml);
        context.Response.StatusCode = status;
        context.Response.ContentType = "text/xml";
        context.Response.Headers["x-amzn-RequestId"] = requestId;
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    /// <summary>A stable id for a device token: the first 16 bytes of its SHA-256 as a GUID.</summary>
    public static string EndpointId(string token)
    {
        byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(token));
        return new Guid(hash.AsSpan(0, 16)).ToString();
    }

    private static string Error(string code, string message, string requestId)
    {
        return "<ErrorResponse xmlns=\"" + Xmlns + "\"><Error><Type>Sender</Type><Code>" + code + "</Code><Message>"
            + SecurityElement.Escape(message) + "</Message></Error><RequestId>" + requestId + "</RequestId></ErrorResponse>";
    }
}
