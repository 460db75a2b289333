// Stand-in for the app catalogue server (www.appcatalog.example) behind the promotion banner. It
// listens on 127.0.0.1 at the port given on its command line and is reached as an HTTP proxy
// (http_proxy=http://127.0.0.1:PORT). It answers /sandbox/mobileapps/apps/getCategory/?id=N with
// the file N.json beside it, any other path with the file of that name beside it, else 404.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Web;

public static class AppCatalog
{
    public static void Main(string[] args)
    {
        var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        Serve(listener);
    }

    public static void Serve(TcpListener listener)
    {
        while (true)
        {
            using var client = listener.AcceptTcpClient();
            var stream = client.GetStream();
            var reader = new StreamReader(stream, Encoding.ASCII);
            var request = reader.ReadLine()?.Split(' ');
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            if (request == null || request.Length < 2) continue;
            // A proxy request names the whole address; a direct one names only the path.
            var address = new Uri(new Uri("http://localhost"), request[1]);
            var name = address.AbsolutePath == "/sandbox/mobileapps/apps/getCategory/"
                ? HttpUtility.ParseQueryString(address.Query)["id"] + ".json"
                : address.AbsolutePath;
            var path = Path.Combine(AppContext.BaseDirectory, Path.GetFileName(name));
            var found = File.Exists(path);
            var body = found ? File.ReadAllBytes(path) : Encoding.ASCII.GetBytes("Not Found");
            stream.Write(Encoding.ASCII.GetBytes($"HTTP/1.1 {(found ? "200 OK" : "404 Not Found")}\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n"));
            stream.Write(body);
        }
    }
}
