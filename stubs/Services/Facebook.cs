// Stands in for the Facebook SDK: nobody is signed in and login fails until a test or the host (from the
// user's facebook.json) gives the device an account (SetAccount), with the friends and app requests it adds.
// Sent and deleted requests are recorded, sent requests and feed posts printed; nothing goes to the network.
using System.Collections.Generic;

namespace Services
{
    public class FacebookUser
    {
        public string Id;
        public string Name;
    }

    public class FacebookAppRequest
    {
        public string Id;
        public string FromId;
        public string FromName;
        public string Data;
    }

    public class FacebookSentRequest
    {
        public string To;
        public string Message;
        public string Data;
    }

    public static class Facebook
    {
        public static bool IsInitialized;
        public static FacebookUser User;                 // signed-in user, null when signed out
        public static int LoginAttempts;
        public static readonly List<FacebookUser> Friends = new List<FacebookUser>();
        public static readonly List<FacebookAppRequest> Requests = new List<FacebookAppRequest>();      // waiting for the user
        public static readonly List<FacebookSentRequest> SentRequests = new List<FacebookSentRequest>(); // one per recipient
        public static readonly List<string> DeletedRequests = new List<string>();
        static FacebookUser mAccount;
        static int mNextRequestId;

        public static bool IsLoggedIn { get { return User != null; } }

        public static void Init()
        {
            IsInitialized = true;
        }

        // succeeds only when the device has an account
        public static bool Login()
        {
            LoginAttempts++;
            if (!IsInitialized || mAccount == null) return false;
            User = mAccount;
            return true;
        }

        public static void Logout()
        {
            User = null;
        }

        public static List<FacebookUser> GetFriends()
        {
            return IsLoggedIn ? new List<FacebookUser>(Friends) : new List<FacebookUser>();
        }

        public static List<FacebookAppRequest> GetRequests()
        {
            return IsLoggedIn ? new List<FacebookAppRequest>(Requests) : new List<FacebookAppRequest>();
        }

        public static void SendRequest(string message, IEnumerable<string> to, string data)
        {
            if (!IsLoggedIn) return;
            foreach (string id in to)
                SentRequests.Add(new FacebookSentRequest { To = id, Message = message, Data = data });
            UnityEngine.Debug.Log("Facebook: request \"" + message + "\" (" + data + ") sent to " + string.Join(", ", to));
        }

        public static void DeleteRequest(string id)
        {
            if (!IsLoggedIn) return;
            if (Requests.RemoveAll(r => r.Id == id) > 0) DeletedRequests.Add(id);
        }

        public static void PostToFeed(string message, string picture)
        {
            if (IsLoggedIn) UnityEngine.Debug.Log("Facebook: posted \"" + message + "\" (" + picture + ")");
        }

        // Test and host side: the account the device signs in with.
        public static void SetAccount(string id, string name)
        {
            mAccount = new FacebookUser { Id = id, Name = name };
        }

        public static FacebookUser AddFriend(string id, string name)
        {
            var friend = new FacebookUser { Id = id, Name = name };
            Friends.Add(friend);
            return friend;
        }

        public static FacebookAppRequest AddRequest(string fromId, string data)
        {
            FacebookUser from = Friends.Find(f => f.Id == fromId);
            var request = new FacebookAppRequest { Id = "req" + (++mNextRequestId), FromId = fromId, FromName = from != null ? from.Name : fromId, Data = data };
            Requests.Add(request);
            return request;
        }

        public static void Reset()
        {
            IsInitialized = false;
            User = null;
            mAccount = null;
            LoginAttempts = 0;
            mNextRequestId = 0;
            Friends.Clear();
            Requests.Clear();
            SentRequests.Clear();
            DeletedRequests.Clear();
        }
    }
}
