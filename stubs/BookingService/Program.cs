// Working replacement of the booking service's PESmis API for runs on this machine: a front on
// localhost:8731 that checks Basic credentials against accounts.xml and passes good requests to a
// WCF ServiceHost on 127.0.0.1:8732, and a stand-in proxy on 127.0.0.1:8733 for the connection check.
// Options: --debug (getDebugMode answers true), --parents-not-advised (ParentImportNotAdvised answers true).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using GalneTor.PESmisAPI;

namespace BookingService {
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
    class PESmisService : IPESmis {
        internal static bool debugMode, parentsNotAdvised;
        List<Student> students = new List<Student>();
        List<Teacher> teachers = new List<Teacher>();
        List<Class> classes = new List<Class>();
        List<Contact> contacts = new List<Contact>();
        List<Group> groups = new List<Group>();

        static void record(string what) {
            Console.WriteLine(what);
        }

        public bool setClientVersion(string version) { record("setClientVersion: " + version); return true; }
        public bool sendMessage(string message) { record("sendMessage: " + message); return true; }
        public void finished() { record("finished"); }
        public bool getDebugMode() { return debugMode; }
        public bool ParentImportNotAdvised() { return parentsNotAdvised; }

        public string SetStudents(List<Student> list, bool? suppressDeletions) { students = list ?? new List<Student>(); record("SetStudents: " + students.Count); return "success"; }
        public string SetTeachers(List<Teacher> list, bool? suppressDeletions) { teachers = list ?? new List<Teacher>(); record("SetTeachers: " + teachers.Count); return "success"; }
        public string SetClasses(List<Class> list) { classes = list ?? new List<Class>(); record("SetClasses: " + classes.Count); return "success"; }
        public string SetContacts(List<Contact> list, bool? suppressDeletions) { contacts = list ?? new List<Contact>(); record("SetContacts: " + contacts.Count); return "success"; }
        public string SetGroups(List<Group> list) { groups = list ?? new List<Group>(); record("SetGroups: " + groups.Count); return "success"; }
        public List<Student> GetStudents() { return students; }
        public List<Teacher> GetTeachers() { return teachers; }
        public List<Class> GetClasses() { return classes; }
        public List<Contact> GetContacts() { return contacts; }
        public int GetClassCount() { return classes.Select(c => c.externalID).Distinct().Count(); }

        public List<Appointment> GetAppointments(List<string> studentExternalIDs, List<string> teacherExternalIDs, List<string> contactExternalIDs, DateTime start, DateTime end) {
            var people = new HashSet<string>((studentExternalIDs ?? new List<string>()).Concat(teacherExternalIDs ?? new List<string>()).Concat(contactExternalIDs ?? new List<string>()));
            return XElement.Load(Program.dataFile("bookings.xml")).Elements("Booking")
                .Select(b => new Appointment() {
                    start = DateTime.Today.AddDays((int)b.Attribute("days")).Add(TimeSpan.Parse((string)b.Attribute("time"))),
                    studentExternalID = (string)b.Attribute("student"),
                    teacherExternalID = (string)b.Attribute("teacher"),
                    contactExternalID = (string)b.Attribute("contact"),
                    subject = (string)b.Attribute("subject")
                })
                .Where(a => a.start >= start && a.start <= end && (people.Contains(a.studentExternalID) || people.Contains(a.teacherExternalID) || people.Contains(a.contactExternalID)))
                .ToList();
        }

        public string getLatestVersion() { throw new NotImplementedException(); }
        public DateTime getReportLatestModifiedTime() { throw new NotImplementedException(); }
        public string checkLogin() { throw new NotImplementedException(); }
        public List<KeyValuePair<string, string>> GetSettings() { throw new NotImplementedException(); }
    }

    static class Program {
        const string backend = "http://127.0.0.1:8732/PESmis.svc";

        internal static string dataFile(string name) {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
        }

        static void Main(string[] args) {
            PESmisService.debugMode = args.Contains("--debug");
            PESmisService.parentsNotAdvised = args.Contains("--parents-not-advised");
            var host = new ServiceHost(new PESmisService(), new Uri(backend));
            host.AddServiceEndpoint(typeof(IPESmis), new BasicHttpBinding() { MaxReceivedMessageSize = 67108864 }, "");
            host.Open();
            new Thread(runProxy) { IsBackground = true }.Start();
            var front = new HttpListener();
            front.Prefixes.Add("http://localhost:8731/");
            front.Start();
            Console.WriteLine("Booking service replacement listening on http://localhost:8731/PESmis.svc");
            while (true) {
                HttpListenerContext context = front.GetContext();
                try {
                    pass(context);
                } catch (Exception e) {
                    Console.WriteLine("Error: " + e.Message);
                    context.Response.Abort();
                }
            }
        }

        static bool knownAccount(string authorization) {
            string[] parts = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6))).Split(new[] { ':' }, 2);
            return XElement.Load(dataFile("accounts.xml")).Elements("Account")
                .Any(a => (string)a.Attribute("systemName") == parts[0] && parts.Length == 2 && (string)a.Attribute("apiKey") == parts[1]);
        }

        static void pass(HttpListenerContext context) {
            HttpListenerRequest request = context.Request;
            HttpListenerResponse response = context.Response;
            string authorization = request.Headers["Authorization"];
            if (authorization == null || !authorization.StartsWith("Basic ")) {
                request.InputStream.CopyTo(Stream.Null);
                response.StatusCode = 401;
                response.AddHeader("WWW-Authenticate", "Basic realm=\"PESmis\"");
                response.Close();
                return;
            }
            byte[] answer;
            if (!knownAccount(authorization)) {
                response.StatusCode = 500;
                response.ContentType = "text/xml; charset=utf-8";
                answer = Encoding.UTF8.GetBytes("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><s:Fault><faultcode>s:Client</faultcode><faultstring>Incorrect System Name or API Key</faultstring></s:Fault></s:Body></s:Envelope>");
            } else {
                var forward = (HttpWebRequest)WebRequest.Create(backend);
                forward.Proxy = null;
                forward.Method = request.HttpMethod;
                forward.ContentType = request.ContentType;
                if (request.Headers["SOAPAction"] != null) forward.Headers["SOAPAction"] = request.Headers["SOAPAction"];
                if (request.HasEntityBody) {
                    using (Stream body = forward.GetRequestStream()) request.InputStream.CopyTo(body);
                }
                HttpWebResponse backendResponse;
                try {
                    backendResponse = (HttpWebResponse)forward.GetResponse();
                } catch (WebException e) when (e.Response != null) {
                    backendResponse = (HttpWebResponse)e.Response;
                }
                using (backendResponse)
                using (var copy = new MemoryStream()) {
                    backendResponse.GetResponseStream().CopyTo(copy);
                    answer = copy.ToArray();
                    response.StatusCode = (int)backendResponse.StatusCode;
                    response.ContentType = backendResponse.ContentType;
                }
            }
            response.ContentLength64 = answer.Length;
            response.OutputStream.Write(answer, 0, answer.Length);
            response.Close();
        }

        // The stand-in proxy: CONNECT to *.bookings.example:443 is answered with TLS spoken here,
        // with the certificate that make-cert.sh made; every request then gets 200.
        static void runProxy() {
            var listener = new TcpListener(IPAddress.Loopback, 8733);
            listener.Start();
            while (true) {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => {
                    try {
                        using (client) answerProxyClient(client.GetStream());
                    } catch (Exception e) {
                        Console.WriteLine("Proxy error: " + e.Message);
                    }
                }) { IsBackground = true }.Start();
            }
        }

        static string readHead(Stream stream) {
            var head = new StringBuilder();
            while (!head.ToString().EndsWith("\r\n\r\n")) {
                int b = stream.ReadByte();
                if (b < 0) break;
                head.Append((char)b);
            }
            return head.ToString();
        }

        static void answer200(Stream stream) {
            byte[] ok = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: 2\r\nConnection: close\r\n\r\nOK");
            stream.Write(ok, 0, ok.Length);
            stream.Flush();
        }

        static void answerProxyClient(Stream stream) {
            string[] requestLine = readHead(stream).Split(' ');
            Console.WriteLine("Proxy: " + string.Join(" ", requestLine.Take(2)));
            if (requestLine[0] != "CONNECT") {
                answer200(stream);
                return;
            }
            string host = requestLine[1].Split(':')[0];
            string pfx = dataFile("server.pfx");
            if (!host.EndsWith(".bookings.example") || !File.Exists(pfx)) {
                byte[] refused = Encoding.ASCII.GetBytes("HTTP/1.1 502 Bad Gateway\r\nContent-Length: 0\r\n\r\n");
                stream.Write(refused, 0, refused.Length);
                return;
            }
            byte[] established = Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n");
            stream.Write(established, 0, established.Length);
            using (var tls = new SslStream(stream)) {
                tls.AuthenticateAsServer(new X509Certificate2(pfx, ""));
                readHead(tls);
                answer200(tls);
            }
        }
    }
}
