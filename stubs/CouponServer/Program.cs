// Stand-in for the game's coupon server (http://coupons.example/coupons/coupons.php?k=<code>, asked by ServiceKeyView): a small
// HTTP server of its own on this machine, which the game reaches through the http_proxy setting. It answers from a coupons file
// that it is given, in the form that ServiceKeyView.DecodeResponse reads and the encoding that EasyCrypt.Decrypt reads (base64 of
// the UTF-8 JSON text). Start: dotnet run --project stubs/CouponServer -- COUPONS.json [PORT]  (PORT 8080 by default, 0 for any).
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Web;

namespace CouponServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string file = Path.GetFullPath(args[0]);
            var listener = new TcpListener(IPAddress.Loopback, args.Length > 1 ? int.Parse(args[1]) : 8080);
            listener.Start();
            Console.WriteLine("coupon server on http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/ with the coupons of " + file);
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    // "GET http://coupons.example/coupons/coupons.php?k=CODE HTTP/1.1" through a proxy, or the path alone; then the headers.
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    string[] request = (reader.ReadLine() ?? "").Split(' ');
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    if (request.Length < 2) continue;
                    var uri = new Uri(new Uri("http://coupons.example"), request[1]);
                    string status = "404 Not Found", body = "";
                    if (uri.AbsolutePath == "/coupons/coupons.php")
                    {
                        string code = HttpUtility.ParseQueryString(uri.Query)["k"] ?? "";
                        string answer = Answer(file, code);
                        Console.WriteLine("k=" + code + ": " + answer);
                        status = "200 OK";
                        body = Convert.ToBase64String(Encoding.UTF8.GetBytes(answer));
                    }
                    byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
                    stream.Write(reply, 0, reply.Length);
                }
            }
        }

        /// <summary>The coupons file maps a code to {"active": bool (true when left out), "expires": date (none when left out),
        /// "result": [{"type": "addGold", "value": "5000"}, ...]}; it is read at each request.</summary>
        static string Answer(string file, string code)
        {
            if (code.Length == 0) return Failed("INPUT EMPTY");
            JsonNode coupon = JsonNode.Parse(File.ReadAllText(file))[code];
            if (coupon == null) return Failed("KEY INVALID");
            if (coupon["active"]?.GetValue<bool>() == false) return Failed("KEY INACTIVE");
            string expires = (string)coupon["expires"];
            if (expires != null && DateTime.Parse(expires, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal) < DateTime.UtcNow)
            {
                return Failed("KEY EXPIRED");
            }
            return new JsonObject { ["status"] = "success", ["key"] = code, ["result"] = coupon["result"]?.DeepClone() ?? new JsonArray() }.ToJsonString();
        }

        static string Failed(string reason)
        {
            return new JsonObject { ["status"] = "failed", ["reason"] = reason }.ToJsonString();
        }
    }
}
