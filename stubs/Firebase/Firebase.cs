// Stand-in for the Firebase SDK for Unity: Firebase (app start), Firebase.Messaging (push
// messages) and Firebase.Analytics (events). No network: the dependency check always answers
// Available, the push token is made up once a process, and a message arrives only when the
// test hook FirebaseMessaging.Deliver(body) is called. Analytics events go to the console and
// to FirebaseAnalytics.LoggedEvents.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
    }

    public sealed class FirebaseApp
    {
        private FirebaseApp()
        {
        }

        /// <summary>A finished task answering Available. As on a device, a ContinueWith on it
        /// runs on a pool thread, not the game's main thread.</summary>
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Messaging
{
    public sealed class TokenReceivedEventArgs : EventArgs
    {
        internal TokenReceivedEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; private set; }
    }

    public sealed class MessageReceivedEventArgs : EventArgs
    {
        internal MessageReceivedEventArgs(FirebaseMessage message)
        {
            Message = message;
        }

        public FirebaseMessage Message { get; private set; }
    }

    public sealed class FirebaseMessage
    {
        internal FirebaseMessage(string from, FirebaseNotification notification)
        {
            From = from;
            Notification = notification;
        }

        public string From { get; private set; }

        public FirebaseNotification Notification { get; private set; }
    }

    public sealed class FirebaseNotification
    {
        internal FirebaseNotification(string body)
        {
            Body = body;
        }

        public string Body { get; private set; }
    }

    public sealed class FirebaseMessaging
    {
        private static readonly object s_Lock = new object();
        private static readonly string s_Token = "stub-token-" + Guid.NewGuid().ToString("N");
        private static readonly List<FirebaseMessage> s_Pending = new List<FirebaseMessage>();
        private static EventHandler<TokenReceivedEventArgs> s_TokenReceived;
        private static EventHandler<MessageReceivedEventArgs> s_MessageReceived;

        private FirebaseMessaging()
        {
        }

        /// <summary>A new handler is called at once with this process's token.</summary>
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add
            {
                lock (s_Lock)
                {
                    s_TokenReceived += value;
                }
                if (value != null)
                {
                    value(null, new TokenReceivedEventArgs(s_Token));
                }
            }
            remove
            {
                lock (s_Lock)
                {
                    s_TokenReceived -= value;
                }
            }
        }

        /// <summary>Raised by Deliver. Messages delivered while nobody listens are kept and
        /// handed to the first handler that subscribes.</summary>
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived
        {
            add
            {
                List<FirebaseMessage> pending;
                lock (s_Lock)
                {
                    s_MessageReceived += value;
                    pending = new List<FirebaseMessage>(s_Pending);
                    s_Pending.Clear();
                }
                if (value != null)
                {
                    foreach (FirebaseMessage message in pending)
                    {
                        value(null, new MessageReceivedEventArgs(message));
                    }
                }
            }
            remove
            {
                lock (s_Lock)
                {
                    s_MessageReceived -= value;
                }
            }
        }

        /// <summary>Test hook: the token handed to TokenReceived handlers.</summary>
        public static string Token
        {
            get { return s_Token; }
        }

        /// <summary>Test hook: the push service delivers a notification with this body. The
        /// handlers run on the caller's thread; with no handler yet, the message waits (returns
        /// false).</summary>
        public static bool Deliver(string body, string from = "stub-sender")
        {
            FirebaseMessage message = new FirebaseMessage(from, new FirebaseNotification(body));
            EventHandler<MessageReceivedEventArgs> handlers;
            lock (s_Lock)
            {
                handlers = s_MessageReceived;
                if (handlers == null)
                {
                    s_Pending.Add(message);
                }
            }
            Console.WriteLine("[firebase] push from " + from + ": " + body + (handlers == null ? " (kept until a handler subscribes)" : string.Empty));
            if (handlers == null)
            {
                return false;
            }
            handlers(null, new MessageReceivedEventArgs(message));
            return true;
        }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        /// <summary>Test hook: every event name logged, oldest first. Lock it while reading from
        /// another thread.</summary>
        public static readonly List<string> LoggedEvents = new List<string>();

        public static string EventLogin
        {
            get { return "login"; }
        }

        public static void LogEvent(string name)
        {
            lock (LoggedEvents)
            {
                LoggedEvents.Add(name);
            }
            Console.WriteLine("[firebase] analytics event " + name);
        }
    }
}
