using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// State of the signed-in player that the table scenes share.
/// </summary>
public class ApplicationModelMP
{
    public static bool isGuestUser = false;
    /// <summary>
    /// The player's own Facebook picture, or null until it has loaded.
    /// </summary>
    public static Sprite fbProfileImage = null;
    /// <summary>
    /// Ids of friends and of players already sent a friend request, kept as strings.
    /// </summary>
    public static List<string> friendIds = new List<string>();
    public static List<string> sendFriendRequestIds = new List<string>();
}
