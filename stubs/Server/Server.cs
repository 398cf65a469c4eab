// Replacement for the provider's two servers, for runs and tests on this machine: the userstat API
// (api/api.php) and the billing server's MKB orders (js/js-mkb.php), on 127.0.0.1, with the
// accounts in accounts.csv beside it.
using System.Globalization;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Server
{
    public static class Server
    {
        // The billing server's own key for the MKB order signature.
        static readonly byte[] SignatureKey = Encoding.ASCII.GetBytes("billing-replacement-key");
        static int s_lastOid;

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            Start(port);
            Console.WriteLine("Listening on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(int port)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); }
                    catch (Exception) { return; }
                    Answer(context);
                }
            });
            return listener;
        }

        static void Answer(HttpListenerContext context)
        {
            var query = context.Request.QueryString;
            string[] account = FindAccount(query["UserID"] ?? query["account"]);
            object reply = null;
            if (account != null && context.Request.Url.AbsolutePath == "/api/api.php"
                && query["UserKey"] == Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(account[1]))))
            {
                DateTime end = DateTime.ParseExact(account[8], "dd.MM.yyyy", CultureInfo.InvariantCulture);
                reply = new
                {
                    Su_Id = account[2], userFullName = account[3], userBalance = account[4], userState = account[5],
                    tarifName = account[6], tarifPrice = account[7], tarifEnd = account[8],
                    tarifEndDay = (end - DateTime.Today).Days
                };
            }
            else if (account != null && context.Request.Url.AbsolutePath == "/js/js-mkb.php" && query["suid"] == account[2])
            {
                string oid = Interlocked.Increment(ref s_lastOid).ToString();
                string signed = query["mid"] + query["aid"] + query["amount"] + oid;
                string signature = Convert.ToHexStringLower(HMACSHA256.HashData(SignatureKey, Encoding.UTF8.GetBytes(signed)));
                reply = new { amount = query["amount"], oid, signature };
            }
            context.Response.StatusCode = reply == null ? 403 : 200;
            if (reply != null)
            {
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(JsonSerializer.SerializeToUtf8Bytes(reply));
            }
            context.Response.Close();
        }

        // Fields: contract, password, Su_Id, then the account page's values; null for an unknown contract.
        static string[] FindAccount(string contract)
        {
            return File.ReadLines(Path.Combine(AppContext.BaseDirectory, "accounts.csv")).Skip(1)
                .Select(line => line.Split(';'))
                .FirstOrDefault(fields => fields[0] == contract);
        }
    }
}
