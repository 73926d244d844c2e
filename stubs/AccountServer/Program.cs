// Stand-in for the app's account server: users in memory, answers the three PIDs on loopback with base64 JSON text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using LitJson;

public class AccountServer
{
    private class Packet
    {
        public string userkey;
        public int platformid;
        public string userid;
        public List<string> itemlist;
    }

    private class UserInfo
    {
        public string userid;
        public List<string> items = new List<string>();
    }

    private readonly HttpListener listener = new HttpListener();
    // By platform and user key.
    private readonly Dictionary<string, UserInfo> users = new Dictionary<string, UserInfo>();
    private int lastUserNo;

    public static void Main()
    {
        string port = Environment.GetEnvironmentVariable("POSER_SERVER_PORT");
        AccountServer server = Start(port != null ? int.Parse(port) : 5080);
        Console.WriteLine("Account server on port " + (port ?? "5080"));
        while (Console.ReadLine() != null)
        {
        }
        server.Stop();
    }

    public static AccountServer Start(int _port)
    {
        AccountServer server = new AccountServer();
        server.listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", _port));
        server.listener.Start();
        new Thread(server.Listen) { IsBackground = true }.Start();
        return server;
    }

    public void Stop()
    {
        listener.Close();
    }

    private void Listen()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return; // stopped
            }
            ThreadPool.QueueUserWorkItem(_ => Answer(context));
        }
    }

    private void Answer(HttpListenerContext _context)
    {
        int status = 200;
        string text;
        try
        {
            using (StreamReader reader = new StreamReader(_context.Request.InputStream, Encoding.UTF8))
            {
                text = _context.Request.HttpMethod != "POST" ? null : Handle(_context.Request.Url.AbsolutePath.Trim('/'), JsonMapper.ToObject<Packet>(reader.ReadToEnd()));
            }
            if (text == null)
            {
                status = 404;
                text = "{\"status\":\"fail\",\"message\":\"Unknown Request\"}";
            }
        }
        catch (Exception)
        {
            status = 400;
            text = "{\"status\":\"fail\",\"message\":\"Bad Request\"}";
        }
        byte[] body = Encoding.UTF8.GetBytes(Convert.ToBase64String(Encoding.UTF8.GetBytes(text)));
        try
        {
            _context.Response.StatusCode = status;
            _context.Response.ContentType = "text/plain";
            _context.Response.OutputStream.Write(body, 0, body.Length);
            _context.Response.Close();
        }
        catch (Exception)
        {
            // the client went away
        }
    }

    private string Handle(string _pid, Packet _packet)
    {
        lock (users)
        {
            string key = _packet.platformid + "/" + _packet.userkey;
            UserInfo user;
            switch (_pid)
            {
                case "USERINFO_GET":
                    if (!users.TryGetValue(key, out user))
                    {
                        return "{\"status\":\"fail\",\"message\":\"User No Exist\"}";
                    }
                    return JsonMapper.ToJson(new { status = "ok", data = new { user.userid, itemlist = new { user.items } } });

                case "USERINFO_REGIST":
                    if (!users.ContainsKey(key))
                    {
                        users[key] = new UserInfo { userid = (++lastUserNo).ToString() };
                    }
                    return "{\"status\":\"ok\"}";

                case "USER_FORCED_UPDATE":
                    foreach (UserInfo each in users.Values)
                    {
                        if (each.userid == _packet.userid)
                        {
                            each.items = _packet.itemlist ?? new List<string>();
                            return "{\"status\":\"ok\"}";
                        }
                    }
                    return "{\"status\":\"fail\",\"message\":\"User No Exist\"}";
            }
            return null;
        }
    }
}
