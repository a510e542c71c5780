// Stand-in for the Facebook SDK for Unity (namespace Facebook.Unity): a plain sign-in that
// needs no network. Its test user comes from settings (environment variables):
//   SLOTS_FB_USER_ID    the user's Facebook id   (default "100000000000001")
//   SLOTS_FB_USER_NAME  the user's name          (default "Test Player")
//   SLOTS_FB_SESSION    "1"/"true": start with a live session, as a device whose Facebook
//                       session was kept from an earlier run (default: no session)
// Test hooks: FB.SetSession(bool), FB.LoginCalls.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        /// <summary>
        /// Only GET exists in this stub; the SDK's HttpMethod also has POST and DELETE.
        /// </summary>
        GET,
    }

    /// <summary>What every SDK reply carries.</summary>
    public interface IResult
    {
        /// <summary>Null on success.</summary>
        string Error { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    /// <summary>Reply to FB.API; Texture is set for a picture query.</summary>
    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    /// <summary>Reply to a login.</summary>
    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public class AccessToken
    {
        static AccessToken()
        {
            string kept = Environment.GetEnvironmentVariable("SLOTS_FB_SESSION");
            if (kept == "1" || string.Equals(kept, "true", StringComparison.OrdinalIgnoreCase))
            {
                CurrentAccessToken = NewForTestUser();
            }
        }

        internal AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString;
            UserId = userId;
        }

        /// <summary>The live session's token; null when nobody is logged in.</summary>
        public static AccessToken CurrentAccessToken { get; set; }

        public string TokenString { get; private set; }

        public string UserId { get; private set; }

        internal static AccessToken NewForTestUser()
        {
            return new AccessToken("stub-fb-token-" + Guid.NewGuid().ToString("N"), FB.TestUserId);
        }
    }

    public static class FB
    {
        private static int s_LoginCalls;

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        /// <summary>Setting: the test user's id.</summary>
        public static string TestUserId
        {
            get { return Setting("SLOTS_FB_USER_ID", "100000000000001"); }
        }

        /// <summary>Setting: the test user's name.</summary>
        public static string TestUserName
        {
            get { return Setting("SLOTS_FB_USER_NAME", "Test Player"); }
        }

        /// <summary>Test hook: how many times a login ran.</summary>
        public static int LoginCalls
        {
            get { return s_LoginCalls; }
        }

        /// <summary>Test hook: start (true) or end (false) a session for the test user.
        /// Also sets LoginCalls back to 0.</summary>
        public static void SetSession(bool loggedIn)
        {
            AccessToken.CurrentAccessToken = loggedIn ? AccessToken.NewForTestUser() : null;
            s_LoginCalls = 0;
        }

        /// <summary>The sign-in: the test user always accepts. Starts a session and calls back
        /// at once.</summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            // The SDK shows a sign-in dialog where the user can cancel or refuse permissions. Here
            // every call succeeds, grants every requested permission and replaces the session with
            // a fresh test token.
            s_LoginCalls++;
            AccessToken token = AccessToken.NewForTestUser();
            AccessToken.CurrentAccessToken = token;

            List<string> granted = new List<string>();
            if (permissions != null)
            {
                granted.AddRange(permissions);
            }
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict["user_id"] = token.UserId;
            dict["access_token"] = token.TokenString;
            dict["granted_permissions"] = string.Join(",", granted);
            Console.WriteLine("[facebook] login as " + token.UserId + " (" + TestUserName + ")");
            if (callback != null)
            {
                callback(new Result(null, dict, null, token));
            }
        }

        /// <summary>A Graph query. "me" (or the test user's id) answers id and name, plus an empty
        /// friends list when asked for (fields=...friends or the /friends edge); a path with
        /// "picture" answers a blank texture of the asked width/height. The callback runs at once.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            Result result = Answer(query ?? string.Empty);
            Console.WriteLine("[facebook] API " + method + " " + query + " -> " + (result.Error ?? "ok"));
            if (callback != null)
            {
                callback(result);
            }
        }

        private static Result Answer(string query)
        {
            string path = query;
            string args = string.Empty;
            int q = query.IndexOf('?');
            if (q >= 0)
            {
                path = query.Substring(0, q);
                args = query.Substring(q + 1);
            }
            int scheme = path.IndexOf("://", StringComparison.Ordinal);
            if (scheme >= 0)
            {
                int hostEnd = path.IndexOf('/', scheme + 3);
                path = hostEnd >= 0 ? path.Substring(hostEnd) : string.Empty;
            }
            List<string> segments = new List<string>(path.Split('/', StringSplitOptions.RemoveEmptyEntries));
            if (segments.Count > 0 && segments[0].Length > 1 && segments[0][0] == 'v' && char.IsDigit(segments[0][1]))
            {
                segments.RemoveAt(0); // API version, e.g. v3.2
            }
            Dictionary<string, string> parameters = ParseArgs(args);
            string node = segments.Count > 0 ? segments[0] : string.Empty;
            string edge = segments.Count > 1 ? segments[1] : string.Empty;
            bool isPicture = path.Contains("picture");

            if ((node == "me" || !isPicture) && !IsLoggedIn)
            {
                return Error("An active access token must be used to query information about the current user.");
            }
            if (isPicture)
            {
                int width = ParseSize(parameters, "width");
                int height = ParseSize(parameters, "height");
                // The SDK answers with the user's real picture; this stub gives a new texture of
                // the requested size without loading any image.
                Texture2D texture = new Texture2D(width, height);
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict["width"] = width;
                dict["height"] = height;
                return new Result(null, dict, texture, null);
            }
            string userId = AccessToken.CurrentAccessToken.UserId;
            if (node != "me" && node != userId)
            {
                return Error("(#803) Some of the aliases you requested do not exist: " + node);
            }
            if (edge == "friends")
            {
                // The friends edge is always empty here, whereas the Graph API lists the user's
                // friends who also use the app.
                return new Result(null, EmptyFriends(), null, null);
            }
            if (edge.Length > 0)
            {
                return Error("(#100) Unknown edge: " + edge);
            }
            string fields;
            if (!parameters.TryGetValue("fields", out fields) || fields.Length == 0)
            {
                fields = "id,name";
            }
            Dictionary<string, object> user = new Dictionary<string, object>();
            user["id"] = userId;
            foreach (string raw in fields.Split(','))
            {
                string field = raw.Trim();
                int brace = field.IndexOfAny(new[] { '.', '{' });
                if (brace >= 0)
                {
                    field = field.Substring(0, brace);
                }
                if (field == "name")
                {
                    user["name"] = TestUserName;
                }
                else if (field == "friends")
                {
                    user["friends"] = EmptyFriends();
                }
            }
            return new Result(null, user, null, null);
        }

        private static Dictionary<string, object> EmptyFriends()
        {
            Dictionary<string, object> summary = new Dictionary<string, object>();
            summary["total_count"] = 0;
            Dictionary<string, object> friends = new Dictionary<string, object>();
            friends["data"] = new List<object>();
            friends["summary"] = summary;
            return friends;
        }

        private static Result Error(string message)
        {
            Dictionary<string, object> error = new Dictionary<string, object>();
            error["message"] = message;
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict["error"] = error;
            return new Result(message, dict, null, null);
        }

        private static Dictionary<string, string> ParseArgs(string args)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (string pair in args.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = Uri.UnescapeDataString(eq >= 0 ? pair.Substring(0, eq) : pair);
                string value = eq >= 0 ? Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' ')) : string.Empty;
                result[key] = value;
            }
            return result;
        }

        private static int ParseSize(Dictionary<string, string> parameters, string key)
        {
            string text;
            int size;
            if (parameters.TryGetValue(key, out text) && int.TryParse(text, out size) && size > 0)
            {
                return size;
            }
            return 50; // the Graph API's default picture size
        }

        private static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        private sealed class Result : IGraphResult, ILoginResult
        {
            public Result(string error, IDictionary<string, object> dict, Texture2D texture, AccessToken token)
            {
                Error = error;
                ResultDictionary = dict;
                RawResult = JsonSerializer.Serialize(dict);
                Texture = texture;
                AccessToken = token;
            }

            public string Error { get; private set; }
            public string RawResult { get; private set; }
            public IDictionary<string, object> ResultDictionary { get; private set; }
            public Texture2D Texture { get; private set; }
            public AccessToken AccessToken { get; private set; }
        }
    }
}
