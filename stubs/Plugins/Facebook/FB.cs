// Stand-in for the Facebook SDK 6.x (FB, FBResult, Facebook.HttpMethod): the sign-in service is not rebuilt; one local
// user taken from the setting FB_USER ("id|name", default "100000000000001|Local Player") logs in, and Graph queries
// about that user are answered from the setting; the friends the user can invite come from the setting FB_FRIENDS
// ("id|name,id|name...", default none). Callbacks run at once, inside the call.
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace Facebook
{
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }
}

public delegate void FacebookDelegate(FBResult result);

public delegate void InitDelegate();

public delegate void HideUnityDelegate(bool isUnityShown);

public class FBResult
{
    public FBResult(string text, string error = null)
    {
        Text = text;
        Error = error;
    }

    /// <summary>JSON text of the answer.</summary>
    public string Text { get; private set; }

    /// <summary>Null on success.</summary>
    public string Error { get; private set; }
}

public static class FB
{
    private const string DefaultUser = "100000000000001|Local Player";

    private static readonly List<string> grantedScope = new List<string>();

    private static int requestCount;

    public static bool IsInitialized { get; private set; }

    public static bool IsLoggedIn { get; private set; }

    public static string UserId { get; private set; }

    public static string AccessToken { get; private set; }

    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
    {
        IsInitialized = true;
        if (onInitComplete != null)
        {
            onInitComplete();
        }
    }

    /// <summary>Logs the local user in with the given comma-separated scope; the answer carries the access data.</summary>
    public static void Login(string scope = "", FacebookDelegate callback = null)
    {
        string[] user = LocalUser();
        UserId = user[0];
        AccessToken = "local-" + Guid.NewGuid().ToString("N");
        IsLoggedIn = true;
        grantedScope.Clear();
        foreach (string permission in (scope ?? string.Empty).Split(','))
        {
            if (permission.Trim().Length > 0)
            {
                grantedScope.Add(permission.Trim());
            }
        }
        JObject text = new JObject
        {
            ["is_logged_in"] = true,
            ["user_id"] = UserId,
            ["access_token"] = AccessToken,
            ["access_token_expires_at"] = DateTime.UtcNow.AddDays(60).ToString("o", CultureInfo.InvariantCulture),
            ["granted_permissions"] = new JArray(grantedScope.ToArray())
        };
        Answer(callback, text);
    }

    public static void Logout()
    {
        IsLoggedIn = false;
        UserId = null;
        AccessToken = null;
        grantedScope.Clear();
    }

    /// <summary>
    /// Graph query about the local user: "me" (the fields asked for), "me/permissions" (the login scope; DELETE
    /// revokes it), "me/friends" (nobody: an empty data list) and "me/invitable_friends" (FB_FRIENDS).
    /// </summary>
    public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
    {
        if (!IsLoggedIn)
        {
            Answer(callback, null, "not logged in");
            return;
        }
        string path = query ?? string.Empty;
        string fields = null;
        int mark = path.IndexOf('?');
        if (mark >= 0)
        {
            foreach (string pair in path.Substring(mark + 1).Split('&'))
            {
                if (pair.StartsWith("fields=", StringComparison.Ordinal))
                {
                    fields = pair.Substring("fields=".Length);
                }
            }
            path = path.Substring(0, mark);
        }
        path = path.Trim('/');
        if (path == "me" || path == UserId)
        {
            Answer(callback, Me(fields));
        }
        else if (path == "me/permissions" && method == Facebook.HttpMethod.DELETE)
        {
            grantedScope.Clear();
            Answer(callback, new JObject { ["success"] = true });
        }
        else if (path == "me/permissions")
        {
            JArray data = new JArray();
            foreach (string permission in grantedScope)
            {
                data.Add(new JObject { ["permission"] = permission, ["status"] = "granted" });
            }
            Answer(callback, new JObject { ["data"] = data });
        }
        else if (path == "me/friends")
        {
            Answer(callback, new JObject { ["data"] = new JArray() });
        }
        else if (path == "me/invitable_friends")
        {
            JArray data = new JArray();
            foreach (string friend in (Environment.GetEnvironmentVariable("FB_FRIENDS") ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] idName = friend.Split('|', 2);
                data.Add(new JObject { ["id"] = idName[0].Trim(), ["name"] = idName.Length > 1 ? idName[1].Trim() : idName[0].Trim() });
            }
            Answer(callback, new JObject { ["data"] = data });
        }
        else
        {
            Answer(callback, null, "no such Graph path in the stand-in: " + query);
        }
    }

    /// <summary>An app request to the given ids: the answer lists them as invited ("to").</summary>
    public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
    {
        if (!IsLoggedIn)
        {
            Answer(callback, null, "not logged in");
            return;
        }
        requestCount++;
        JObject text = new JObject
        {
            ["request"] = UserId + "_" + requestCount.ToString(CultureInfo.InvariantCulture),
            ["to"] = new JArray(to ?? new string[0])
        };
        Answer(callback, text);
    }

    /// <summary>A story posted to the local user's feed.</summary>
    public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
    {
        if (!IsLoggedIn)
        {
            Answer(callback, null, "not logged in");
            return;
        }
        requestCount++;
        Answer(callback, new JObject { ["id"] = UserId + "_" + requestCount.ToString(CultureInfo.InvariantCulture) });
    }

    /// <summary>FB_USER split into id and name.</summary>
    private static string[] LocalUser()
    {
        string setting = Environment.GetEnvironmentVariable("FB_USER");
        if (string.IsNullOrWhiteSpace(setting) || setting.IndexOf('|') <= 0)
        {
            setting = DefaultUser;
        }
        int bar = setting.IndexOf('|');
        return new[] { setting.Substring(0, bar).Trim(), setting.Substring(bar + 1).Trim() };
    }

    /// <summary>The local user's profile, limited to the fields asked for (id and name when none).</summary>
    private static JObject Me(string fields)
    {
        string name = LocalUser()[1];
        int space = name.IndexOf(' ');
        JObject all = new JObject
        {
            ["id"] = UserId,
            ["name"] = name,
            ["first_name"] = space < 0 ? name : name.Substring(0, space),
            ["last_name"] = space < 0 ? string.Empty : name.Substring(space + 1),
            ["link"] = "https://www.facebook.com/app_scoped_user_id/" + UserId + "/",
            ["gender"] = string.Empty,
            ["locale"] = CultureInfo.CurrentCulture.Name.Replace('-', '_'),
            ["verified"] = true
        };
        JObject me = new JObject();
        foreach (string field in (fields ?? "id,name").Split(','))
        {
            if (all[field.Trim()] != null)
            {
                me[field.Trim()] = all[field.Trim()];
            }
        }
        return me;
    }

    private static void Answer(FacebookDelegate callback, JObject text, string error = null)
    {
        if (callback != null)
        {
            callback(new FBResult(text != null ? text.ToString(Newtonsoft.Json.Formatting.None) : "{}", error));
        }
    }
}
