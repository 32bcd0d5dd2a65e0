// A plain stand-in of the client of the Combu social server: the user record that the game's
// profile extends, contact requests and the signed-in user. No server is reached; AddContact
// answers as the server would.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Combu
{
    public enum eContactType
    {
        Request
    }

    public class User
    {
        private readonly List<string> contactRequests = new List<string>();

        public string id = string.Empty;
        public Hashtable customData = new Hashtable();

        /// <summary>
        /// Takes the id and the entries of "customData" from a record sent by the server.
        /// </summary>
        public virtual void FromHashtable(Hashtable hash)
        {
            if (hash.ContainsKey("id"))
                id = hash["id"].ToString();
            if (hash["customData"] is Hashtable data)
            {
                foreach (DictionaryEntry entry in data)
                    customData[entry.Key] = entry.Value;
            }
        }

        /// <summary>
        /// Records the request and answers success, or failure with a message for an empty id.
        /// </summary>
        public void AddContact(string id, eContactType contactType, Action<bool, string> callback)
        {
            if (string.IsNullOrEmpty(id))
            {
                callback(false, "The contact id is empty.");
                return;
            }
            contactRequests.Add(id);
            callback(true, null);
        }
    }

    public class CombuManager
    {
        /// <summary>
        /// The signed-in user, set by whoever signs in.
        /// </summary>
        public static User localUser;
    }
}
