// Stand-in for the game's social REST service (random friend proposals, friend code by save id): answers from the DynamoDB stand-in's tables.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Amazon.DynamoDBv2.DataModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SocialRest
{
    /// <summary>
    /// Answers the social service's requests made to this machine (a loopback address): the random
    /// friend proposals read the PublicSaves table, and the friend code of a save is read from the
    /// FriendCodes table, a new unique code being stored there on the first request. The tables are
    /// the JSON folders of the DynamoDB stand-in (AWS_STANDIN_DATA).
    /// </summary>
    internal static class SocialRestService
    {
        const string PublicSavesTable = "PublicSaves";
        const string FriendCodesTable = "FriendCodes";
        const string CodeLetters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
        const int CodeLength = 6;
        const int Proposals = 10;
        const string MentorSaveID = "wise";

        static readonly Random random = new Random();
        static readonly object codeLock = new object();

        /// <summary>The path's segments of an address on this machine (a loopback address), with the address; null for any other.</summary>
        internal static string[] LoopbackSegments(string url, out Uri uri)
        {
            uri = null;
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out uri) || !uri.IsLoopback)
            {
                return null;
            }
            return uri.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>True with the JSON answer when the address is one of the service's; false for any other.</summary>
        public static bool TryAnswer(string url, out string answer)
        {
            answer = null;
            Uri uri;
            string[] segments = LoopbackSegments(url, out uri);
            if (segments == null || segments.Length == 0)
            {
                return false;
            }
            Dictionary<string, string> query = Query(uri.Query);
            string last = segments[segments.Length - 1];
            string value;
            if (last == "random-friends-proposal")
            {
                int level;
                answer = query.TryGetValue("level", out value) && int.TryParse(value, out level)
                    ? RandomFriends(level) : Error("level is missing");
                return true;
            }
            if (last == "get-friend-code-by-save-id")
            {
                answer = query.TryGetValue("saveId", out value) && value.Length > 0 ? FriendCode(value) : Error("saveId is missing");
                return true;
            }
            if (segments.Length >= 2 && segments[segments.Length - 2] == "personal_friend_code")
            {
                answer = FriendCode(Uri.UnescapeDataString(last));
                return true;
            }
            return false;
        }

        // Up to ten players with a public save, nearest to the level first, in random order among equals.
        static string RandomFriends(int level)
        {
            List<JObject> saves = Store().ReadAll(PublicSavesTable);
            List<KeyValuePair<string, int>> players = new List<KeyValuePair<string, int>>();
            foreach (JObject save in saves)
            {
                string id = (string)save["SaveID"];
                if (string.IsNullOrEmpty(id) || id == MentorSaveID)
                {
                    continue;
                }
                JToken levelToken = save["Level"];
                int playerLevel = levelToken != null && levelToken.Type == JTokenType.Integer ? (int)levelToken : 1;
                players.Add(new KeyValuePair<string, int>(id, playerLevel));
            }
            List<string> ids;
            lock (random)
            {
                ids = players.OrderBy(p => random.Next()).OrderBy(p => Math.Abs(p.Value - level)).Take(Proposals).Select(p => p.Key).ToList();
            }
            JObject answer = Ok();
            answer["ids"] = new JArray(ids);
            return answer.ToString(Formatting.None);
        }

        // The save's code from FriendCodes; a new one is stored when the save has none.
        static string FriendCode(string saveID)
        {
            TableStore store = Store();
            lock (codeLock)
            {
                foreach (JObject row in store.ReadAll(FriendCodesTable))
                {
                    if ((string)row["SaveID"] == saveID && !string.IsNullOrEmpty((string)row["code"]))
                    {
                        return CodeAnswer((string)row["code"]);
                    }
                }
                string code;
                do
                {
                    code = NewCode();
                }
                while (store.Read(FriendCodesTable, ItemMap.FileName(code, null)) != null);
                Dictionary<string, JToken> attributes = new Dictionary<string, JToken>();
                attributes["code"] = code;
                attributes["SaveID"] = saveID;
                store.Update(FriendCodesTable, ItemMap.FileName(code, null), attributes);
                return CodeAnswer(code);
            }
        }

        static string NewCode()
        {
            StringBuilder code = new StringBuilder(CodeLength);
            lock (random)
            {
                for (int i = 0; i < CodeLength; i++)
                {
                    code.Append(CodeLetters[random.Next(CodeLetters.Length)]);
                }
            }
            return code.ToString();
        }

        static string CodeAnswer(string code)
        {
            JObject answer = Ok();
            answer["code"] = code;
            return answer.ToString(Formatting.None);
        }

        static JObject Ok()
        {
            return new JObject { ["status"] = "OK", ["message"] = "" };
        }

        static string Error(string message)
        {
            return new JObject { ["status"] = "ERROR", ["message"] = message }.ToString(Formatting.None);
        }

        static TableStore Store()
        {
            return new TableStore(DynamoDBContext.DataRoot());
        }

        static Dictionary<string, string> Query(string query)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (string pair in query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = pair.IndexOf('=');
                string name = Uri.UnescapeDataString((equals < 0 ? pair : pair.Substring(0, equals)).Replace('+', ' '));
                string value = equals < 0 ? "" : Uri.UnescapeDataString(pair.Substring(equals + 1).Replace('+', ' '));
                values[name] = value;
            }
            return values;
        }
    }
}
