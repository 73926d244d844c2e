/*
 * Defines the account server's request and reply packets. Connect serializes a packet with
 * LitJson, posts it as UTF-8 JSON to the server URL plus the PID name, and returns the started
 * request. Base64Tool turns base64 replies back into text and strips control characters before
 * parsing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BestHTTP;
using LitJson;

/// <summary>
/// Each member's name is the path appended to the server URL, so renaming one changes the endpoint.
/// </summary>
public enum PID
{
    USERINFO_REGIST,
    USERINFO_GET,
    USER_FORCED_UPDATE,
}

public class SendUerInfoRegist
{
    public string userkey;
    public int platformid;
}

public class SendUserInfoGet
{
    public string userkey;
    public int platformid;
}

public class SendUserForcedUpdate
{
    public string userid;
    public int platformid;
    public List<string> itemlist;
}

public class RecvUserInfoRegist
{
    public string status;
}

public class RecveUserInfoGet
{
    public class ItemList
    {
        public List<string> items;
    }

    public class UserData
    {
        public string userid;
        public ItemList itemlist;
    }

    public string status;
    public UserData data;
}

public static class Base64Tool
{
    public static string Decoding(string _base64)
    {
        return Encoding.UTF8.GetString(Convert.FromBase64String(_base64));
    }

    // Control characters (NUL and the like) break the JSON parse; JSON needs none of them.
    public static string ReplaceError(string _text)
    {
        return new string(_text.Where(c => !char.IsControl(c)).ToArray());
    }
}

public static class PoserPacketManager
{
    private static string serverURL
    {
        // Read from the environment on every use, with a local default when the variable is unset.
        get { return Environment.GetEnvironmentVariable("POSER_SERVER_URL") ?? "http://127.0.0.1:5080/"; }
    }

    public static HTTPRequest Connect(PID _pid, object _packet, OnRequestFinishedDelegate _callback)
    {
        HTTPRequest request = new HTTPRequest(new Uri(serverURL + _pid), HTTPMethods.Post, _callback);
        request.AddHeader("Content-Type", "application/json; charset=utf-8");
        request.RawData = Encoding.UTF8.GetBytes(JsonMapper.ToJson(_packet));
        // Lets a shared callback read which PID a finished request belongs to.
        request.Tag = _pid;
        request.Send();
        return request;
    }
}
