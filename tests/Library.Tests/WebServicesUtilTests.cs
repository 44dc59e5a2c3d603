/*
 * Runs a loopback HttpListener under /ctx on a free port. Each request it receives is recorded as
 * one line and answered with the same success body. Every test instance starts its own listener
 * thread in the constructor and closes it in Dispose. Next takes the recorded lines in arrival
 * order, so the assertions see exactly what WebServicesUtil sent. The last test points at a port
 * with no listener to check the failure answers.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;
using Zalvinor.Quamevel.Library;

/// <summary>
/// The portal requests against a local HTTP listener at 127.0.0.1 (contract 1), and against a closed port.
/// </summary>
public class WebServicesUtilTests : IDisposable
{
    /// <summary>
    /// The listener thread adds one line per request, and Next takes them, so the collection
    /// connects the two threads.
    /// </summary>
    readonly HttpListener listener = new HttpListener();
    readonly BlockingCollection<string> requests = new BlockingCollection<string>();
    readonly string serverURL;

    /// <summary>
    /// Binding to port 0 lets the system choose a free port. Stopping releases it without reserving
    /// it, so for the closed-port test nothing listens there.
    /// </summary>
    static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    public WebServicesUtilTests()
    {
        serverURL = "http://127.0.0.1:" + FreePort() + "/ctx";
        listener.Prefixes.Add(serverURL + "/");
        listener.Start();
        // A background thread, so it cannot keep the test process alive.
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    HttpListenerContext c = listener.GetContext();
                    string body = new StreamReader(c.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    // Line format: method, path, the service, method and clientId headers, then
                    // the body, separated by spaces. Absent headers leave empty fields, as in the
                    // GET test's three spaces.
                    requests.Add($"{c.Request.HttpMethod} {c.Request.Url.AbsolutePath} {c.Request.Headers["service"]} {c.Request.Headers["method"]} {c.Request.Headers["clientId"]} {body}");
                    byte[] reply = Encoding.UTF8.GetBytes("{\"serverMsg\":\"success\"}");
                    c.Response.OutputStream.Write(reply, 0, reply.Length);
                    c.Response.Close();
                }
            }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
    }

    public void Dispose() => listener.Close();

    /// <summary>
    /// Waits up to 10 s for the next request. Null means none arrived.
    /// </summary>
    string Next() => requests.TryTake(out string r, 10000) ? r : null;

    [Fact]
    public void RequestPlatformPostsTheJsonWithServiceMethodAndTokenAndReturnsTheBody()
    {
        string result = WebServicesUtil.RequestPlatform(serverURL, WebServicesUtil.QuamevelEndPoint.csbEndPoint, WebServicesUtil.VSBServices.ActiveDirectorySvc,
            WebServicesUtil.VSBMethods.getAdUserAccount, "tok1", "{\"TokenID\":\"tok1\"}", "hash", Web_ContentType.APPLICATION_JSON_UTF8, "1");
        Assert.Equal("{\"serverMsg\":\"success\"}", result);
        // RequestPlatform must POST to /ctx/api/csb. The token goes in clientId, and the service
        // and method names go in headers.
        Assert.Equal("POST /ctx/api/csb ActiveDirectorySvc getAdUserAccount tok1 {\"TokenID\":\"tok1\"}", Next());
        Assert.True(WebServicesUtil.IsInternetConnected());
    }

    [Fact]
    public void RequestApiGatewaySendsGetWithoutBody()
    {
        string result = WebServicesUtil.RequestApiGateway(serverURL, WebServicesUtil.QuamevelEndPoint.isSessionEndPoint, "tok1", "", "GET", "hash", Web_ContentType.APPLICATION_JSON);
        Assert.Equal("{\"serverMsg\":\"success\"}", result);
        // A GET carries no body and no service or method headers, so only the token field is
        // filled.
        Assert.Equal("GET /ctx/api/isSession   tok1 ", Next());
    }

    [Fact]
    public void RequestLogSystemPostsInTheBackground()
    {
        WebServicesUtil.RequestLogSystem(serverURL, "user1", "tok1", "E031", "메시지", "hash");
        // RequestLogSystem returns before the post is sent, so Next waits for it. The JSON fields
        // must come in this order.
        Assert.Equal("POST /ctx/api/log   tok1 {\"quamevel_id\":\"user1\",\"oauth_token\":\"tok1\",\"error_code\":\"E031\",\"message\":\"메시지\"}", Next());
    }

    [Fact]
    public void AClosedPortGivesNetworkErrorAndIsNotConnected()
    {
        string closed = "http://127.0.0.1:" + FreePort() + "/ctx";
        // With nothing listening on the port, RequestPlatform answers "NetworkError" instead of
        // throwing.
        Assert.Equal("NetworkError", WebServicesUtil.RequestPlatform(closed, WebServicesUtil.QuamevelEndPoint.csbEndPoint, WebServicesUtil.VSBServices.ReAppSvc,
            WebServicesUtil.VSBMethods.getUserDistVmList2, "tok1", "{}", "hash", Web_ContentType.APPLICATION_JSON_UTF8, "1"));
        Assert.False(WebServicesUtil.IsInternetConnected());
        WebServicesUtil.RequestLogSystem(closed, "user1", "tok1", "0000", "never throws", "hash");

        // An https portal address leaves the server certificate checked: a certificate with errors is refused.
        Assert.Equal("NetworkError", WebServicesUtil.RequestApiGateway("https" + closed.Substring(4), WebServicesUtil.QuamevelEndPoint.isSessionEndPoint, "tok1", "", "GET", "hash", Web_ContentType.APPLICATION_JSON));
        // A missing validation callback counts as refusing, and so does one that returns false for
        // chain errors.
        Assert.False(ServicePointManager.ServerCertificateValidationCallback?.Invoke(this, null, null, SslPolicyErrors.RemoteCertificateChainErrors) ?? false);
    }
}
