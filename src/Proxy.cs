/*
 * Sets the process-wide default proxy used by WebRequest and checks whether the booking service
 * API can be reached. Callers fill in a Proxy and pass it to setProxy, which replaces
 * WebRequest.DefaultWebProxy for the chosen mode and attaches either the current user's network
 * credentials or the stored username and password. checkConnection registers a certificate check
 * limited to the service's hosts, probes the API endpoint and returns a short status string,
 * logging a hint when the public web page answers but the API does not.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace GalneTor
{
    public class Proxy
    {
        /// <summary>
        /// Selects how setProxy builds the default proxy: no proxy, the operating system's
        /// settings, or a fixed address.
        /// </summary>
        public enum ProxyType
        {
            none, autoDetect, manual
        }
        public ProxyType proxyType { get; set; }
        public string address { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public bool useDefaultCredentials { get; set; }

        public static void setProxy(Proxy p)
        {
            if (p.proxyType == ProxyType.none)
            {
                // An empty WebProxy has no address, so requests connect directly instead of going
                // through the system proxy.
                WebRequest.DefaultWebProxy = new WebProxy();
                return;
            }
            if (p.proxyType == ProxyType.autoDetect)
            {
                try
                {
                    WebRequest.DefaultWebProxy = WebRequest.GetSystemWebProxy();
                }
                catch (Exception e)
                {
                    Main.logEntry("Error setting default proxy: " + e.Message);
                }
                if (p.useDefaultCredentials)
                {
                    WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                }
                else
                {
                    WebRequest.DefaultWebProxy.Credentials = new NetworkCredential(p.username, p.password);
                }
            }
            else if (p.proxyType == ProxyType.manual)
            {
                try
                {
                    // The WebProxy constructor parses the address, so a malformed value throws
                    // here and leaves the earlier default proxy in place.
                    WebRequest.DefaultWebProxy = new WebProxy(p.address);
                    if (p.useDefaultCredentials)
                    {
                        WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                    }
                    else
                    {
                        WebRequest.DefaultWebProxy.Credentials = new NetworkCredential(p.username, p.password);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Accepts a server certificate only when the handshake reported no policy errors and the
        /// subject contains one of the two service domains; every other case is logged with the
        /// error flags and the certificate, then rejected.
        /// </summary>
        private static bool ValidateRemoteCertificate(Object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors policyErrors)
        {
            if (policyErrors == SslPolicyErrors.None)
            {
                if (cert.Subject.Contains("bookings.example") || cert.Subject.Contains("evenings.example"))
                {
                    return true;
                }
            }
            Main.logEntry("Error with security certificates:\nSslPolicyErrors: " + policyErrors + "\nX509Certificate: " + cert);
            return false;
        }
        public static string checkConnection()
        {
            ServicePointManager.ServerCertificateValidationCallback += new System.Net.Security.RemoteCertificateValidationCallback(ValidateRemoteCertificate);
            try
            {
                // A 200 response yields "success"; any other status that arrives without an
                // exception yields the status name, a dash and the server's description.
                using (HttpWebResponse response = (HttpWebResponse)WebRequest.Create("https://api.bookings.example/PESmis.svc").GetResponse())
                {
                    if (HttpStatusCode.OK == response.StatusCode) return "success";
                    try
                    {
                        // The plain web page is fetched only to add a log hint; its failures are
                        // ignored and never change the returned value.
                        using (HttpWebResponse wwwResponse = (HttpWebResponse)WebRequest.Create("http://www.bookings.example/").GetResponse())
                        {
                            if (HttpStatusCode.OK == wwwResponse.StatusCode) Main.logEntry("Couldn't connect to https://api.bookings.example/PESmis.svc (status code " + response.StatusCode + ") but could connect to http://www.bookings.example/");
                        }
                    }
                    catch (WebException)
                    {
                    }
                    return response.StatusCode + " - " + response.StatusDescription;
                }
            }
            catch (WebException e)
            {
                try
                {
                    using (HttpWebResponse wwwResponse = (HttpWebResponse)WebRequest.Create("http://www.bookings.example/").GetResponse())
                    {
                        if (HttpStatusCode.OK == wwwResponse.StatusCode) Main.logEntry("Couldn't connect to https://api.bookings.example/PESmis.svc (exception " + e.Message + ") but could connect to http://www.bookings.example/");
                    }
                }
                catch (WebException)
                {
                }
                // On a network failure the exception message becomes the result, after the same
                // diagnostic probe of the web page.
                return e.Message;
            }
        }
    }
}
