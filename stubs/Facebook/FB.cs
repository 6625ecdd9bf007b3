// Stand-in for the Facebook SDK (a sign-in service, not rebuilt): a local user signs in at once, and
// each call is logged and answered the way the service answers, with made-up ids. The friends that
// the request dialog picks are set by the host in FB.Friends.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate(FBResult result);

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public class FBResult
    {
        public FBResult(string text, string error = null)
        {
            Text = text;
            Error = error;
        }

        public string Text { get; private set; }

        public string Error { get; private set; }

        public override string ToString()
        {
            return Error ?? Text;
        }
    }

    public static class FB
    {
        private static int lastId = 1000;

        public static bool IsLoggedIn { get; private set; }

        /// <summary>The friends that the request dialog picks; none cancels the dialog.</summary>
        public static List<string> Friends { get; set; } = new List<string>();

        /// <summary>Starts a new session, signed out, and calls back.</summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsLoggedIn = false;
            Friends = new List<string>();
            onInitComplete();
        }

        public static void Login(string scope, FacebookDelegate callback)
        {
            IsLoggedIn = true;
            Debug.Log("Facebook: signed in (" + scope + ")");
            callback(new FBResult("{\"is_logged_in\":true}"));
        }

        private static FBResult Answer(string what)
        {
            Debug.Log("Facebook: " + what);
            if (!IsLoggedIn) return new FBResult("{}", "not signed in");
            return new FBResult("{\"id\":\"" + ++lastId + "\"}");
        }

        public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData)
        {
            callback(Answer(method + " " + query + " " + string.Join(", ", formData.Select(f => f.Key + "=" + f.Value))));
        }

        public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "",
            string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "",
            string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null,
            FacebookDelegate callback = null)
        {
            callback(Answer("feed \"" + linkName + "\": " + linkCaption));
        }

        public static void AppRequest(string message, string title = "", FacebookDelegate callback = null)
        {
            Debug.Log("Facebook: request \"" + title + "\" to " + string.Join(" ", Friends));
            string text = Friends.Count == 0
                ? "{\"cancelled\":true}"
                : "{\"request\":\"" + ++lastId + "\",\"to\":" + JsonSerializer.Serialize(Friends) + "}";
            callback(new FBResult(text));
        }
    }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        /// <summary>Objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;.</summary>
        public static object Deserialize(string json)
        {
            // A null string throws here, where MiniJSON's Deserialize returns null.
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return Convert(document.RootElement);
            }
        }

        private static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JsonValueKind.Array:
                    return e.EnumerateArray().Select(Convert).ToList();
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    return e.TryGetInt64(out l) ? (object) l : e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
