/*
 * Drives the seat display of a multiplayer table game. Each PlayerSlot ties one seat's text meshes
 * and sprites to the PlayerMP shown there, and the public methods fill or clear those seats as the
 * local player or others sit and rise. Seats are looked up by their fixed slot id or by the seated
 * player's pid, and callers must pass ids that exist in players. Per-seat coroutines hide the
 * result, chat and emotion overlays after a delay. Each coroutine is kept in a dictionary, so a
 * new show restarts that seat's timer. A profile panel, a level-up panel, a room chat history and
 * profile pictures downloaded from the Facebook Graph endpoint are also handled here.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using Combu;

public class PlayerManagerMP : MonoBehaviour
{
    [System.Serializable]
    public class PlayerSlot
    {
        /// <summary>
        /// Fixed seat number that every sid or slotId argument is matched against; it is never
        /// changed by this class.
        /// </summary>
        public int id;
        /// <summary>
        /// Id of the seated player, set on sit and reset to 0 on rise; FindPlayerSlotByPId matches
        /// on it.
        /// </summary>
        public long pid;
        public TextMesh txtPName;
        public GameObject imgPlayer;
        public TextMesh txtPChips;
        public TextMesh txtPLv;
        public GameObject imgEmotion;
        public TextMesh txtProfit;
        public TextMesh txtMessage;
        public PlayerMP spData;

        /// <summary>
        /// The initializer leaves a slot free, while the constructor below marks the seat taken
        /// because it is built with a player already in it.
        /// </summary>
        public bool isAvaliable = true;

        public PlayerSlot(int psid, long playerid, TextMesh name, GameObject img, TextMesh chips, TextMesh lv,
                          GameObject emo, TextMesh profit, TextMesh msg, PlayerMP pData)
        {
            id = psid;
            pid = playerid;
            txtPName = name;
            imgPlayer = img;
            txtPChips = chips;
            txtPLv = lv;
            imgEmotion = emo;
            txtProfit = profit;
            txtMessage = msg;
            isAvaliable = false;
            spData = pData;
        }
    }

    public PlayerSlot[] players;
    /// <summary>
    /// Set by Sit or SitChallenge and read by Rise; after Rise it still refers to the emptied slot,
    /// so isSit is the flag that says whether the local player is seated.
    /// </summary>
    public PlayerSlot ownPlayerSlot = null;
    public PlayerMP ownPlayer = null;
    public bool isSit = false;
    /// <summary>
    /// defImage is shown on empty seats; sampleImage on seated players until, or unless, a real
    /// photo replaces it.
    /// </summary>
    public Sprite defImage = null;
    public Sprite sampleImage = null;
    public long ownPid = 1;

    [Header("[UI]")]
    public GameObject pnPlayerInfoGO = null;
    public Image imgAvatar = null;
    public Text txtPInfoId = null;
    public Text txtPInfoName = null;
    public Text txtPInfoChips = null;
    public Text txtPInfoLevel = null;
    public Text txtPInfoPlayCount = null;
    public Text txtPInfoWinCount = null;
    public Button btnSendFriendRequest = null;
    public GameObject pnLevelupBonusGO = null;
    public Text txtBonusChips = null;
    public Text txtWinRank1 = null;
    public Text txtWinRank2 = null;
    public Text txtWinRank3 = null;
    public Text txtWinChallenge1 = null;
    public Text txtWinChallenge2 = null;
    public Text txtWinChallenge3 = null;
    public Text[] txtChatHistory = null;
    public Sprite[] emotions = null;
    public Sprite[] wordarts = null;


    /// <summary>
    /// Upper bound on chatHistory entries; once it is reached the oldest line is dropped for each
    /// new one.
    /// </summary>
    private int maxChat = 13;
    private List<string> chatHistory = new List<string>();
    /// <summary>
    /// Id of the profile last opened in ViewInfo; 0 means none, and SendAddFriendRequest then does
    /// nothing.
    /// </summary>
    private long curViewPid = 0;
    /// <summary>
    /// Keyed by seat id, each dictionary holds the running hide coroutine so it can be stopped when
    /// the same seat shows something new.
    /// </summary>
    private Dictionary<int, Coroutine> hideResultTimers = new Dictionary<int, Coroutine>();
    private Dictionary<int, Coroutine> hideChatTimers = new Dictionary<int, Coroutine>();
    private Dictionary<int, Coroutine> hideEmoTimers = new Dictionary<int, Coroutine>();


    /// <summary>
    /// Resets every seat to the empty look and frees it. spData, the profit, message and emotion
    /// objects are left as they are, unlike Rise, which also nulls spData.
    /// </summary>
    public void Init()
    {
		for (int i = 0, cnt = players.Length; i < cnt; i++)
		{
            players[i].pid = 0;
            players[i].txtPName.text = "PName";
            players[i].txtPName.GetComponent<MeshRenderer>().enabled = false;
			players[i].imgPlayer.GetComponent<SpriteRenderer>().sprite = defImage;
            players[i].txtPChips.text = "PChip";
            players[i].txtPChips.GetComponent<MeshRenderer>().enabled = false;
            players[i].txtPLv.text = "1";
            players[i].txtPLv.gameObject.SetActive(false);
            players[i].isAvaliable = true;
        }
    }

    public void PlayerSetup()
    {
        Init();
    }

    /// <summary>
    /// Array.FindIndex gives -1 when no seat has this id, and the callers index players with the
    /// result directly, so the id has to exist.
    /// </summary>
    public int FindPlayerSlotIndexById(int id)
    {
        int idx = Array.FindIndex(players, _slot => _slot.id == id);
        return idx;
    }

    public int FindPlayerSlotIndexByPId(long id)
    {
        int idx = Array.FindIndex(players, _slot => _slot.pid == id);
        return idx;
    }

    /// <summary>
    /// Returns null when nobody with this pid is seated; AnotherRiseByPid relies on that.
    /// </summary>
    public PlayerSlot FindPlayerSlotByPId(long pid)
    {
        PlayerSlot ret = Array.Find(players, _slot => _slot.pid == pid);
        return ret;
    }
    
    /// <summary>
    /// ownPlayer must be assigned before this runs, as name, chips, experience and spData all come
    /// from it.
    /// </summary>
    public void Sit(int slotId, long playerId)
    {
        int idx = FindPlayerSlotIndexById(slotId);
        ownPlayerSlot = players[idx];
        
        ownPlayerSlot.pid = playerId;
		ownPlayerSlot.txtPName.text = ownPlayer.name;
        ownPlayerSlot.txtPName.GetComponent<MeshRenderer>().enabled = true;

        // Non-guests get their Facebook picture when one is loaded; guests and users without one
        // get sampleImage.
        if (!ApplicationModelMP.isGuestUser)
        {
            if (ApplicationModelMP.fbProfileImage != null)
            {
                ownPlayerSlot.imgPlayer.GetComponent<SpriteRenderer>().sprite = ApplicationModelMP.fbProfileImage;
            }
            else
            {
                ownPlayerSlot.imgPlayer.GetComponent<SpriteRenderer>().sprite = sampleImage;
            }
        }
        else
        {
            ownPlayerSlot.imgPlayer.GetComponent<SpriteRenderer>().sprite = sampleImage;
        }

        ownPlayerSlot.txtPChips.text = ownPlayer.chips.ToString("N0");
        ownPlayerSlot.txtPChips.GetComponent<MeshRenderer>().enabled = true;
        // LevelManager turns total experience into a level number; only the level is displayed,
        // not the experience.
        ownPlayerSlot.txtPLv.text = LevelManager.GetLevel(ownPlayer.experience).ToString();
        ownPlayerSlot.txtPLv.gameObject.SetActive(true);
        ownPlayerSlot.isAvaliable = false;
        ownPlayerSlot.spData = ownPlayer;

        isSit = true;
    }

    /// <summary>
    /// Same as Sit except that the chip count shown comes from the chips argument instead of
    /// ownPlayer.chips.
    /// </summary>
    public void SitChallenge(int slotId, long playerId, long chips)
    {
        int idx = FindPlayerSlotIndexById(slotId);
        ownPlayerSlot = players[idx];

        ownPlayerSlot.pid = playerId;
        ownPlayerSlot.txtPName.text = ownPlayer.name;
        ownPlayerSlot.txtPName.GetComponent<MeshRenderer>().enabled = true;

        if (!ApplicationModelMP.isGuestUser)
        {
            if (ApplicationModelMP.fbProfileImage != null)
            {
                ownPlayerSlot.imgPlayer.GetComponent<SpriteRenderer>().sprite = ApplicationModelMP.fbProfileImage;
            }
            else
            {
                ownPlayerSlot.imgPlayer.GetComponent<SpriteRenderer>().sprite = sampleImage;
            }
        }
        else
        {
            ownPlayerSlot.imgPlayer.GetComponent<SpriteRenderer>().sprite = sampleImage;
        }

        ownPlayerSlot.txtPChips.text = chips.ToString("N0");
        ownPlayerSlot.txtPChips.GetComponent<MeshRenderer>().enabled = true;
        ownPlayerSlot.txtPLv.text = LevelManager.GetLevel(ownPlayer.experience).ToString();
        ownPlayerSlot.txtPLv.gameObject.SetActive(true);
        ownPlayerSlot.isAvaliable = false;
        ownPlayerSlot.spData = ownPlayer;

        isSit = true;
    }

    /// <summary>
    /// Seats another player from pData, which becomes the slot's spData so that ViewInfo and the
    /// picture check can read it later.
    /// </summary>
    public void AnotherSit(int slotId, long playerId, PlayerMP pData)
    {
        int idx = FindPlayerSlotIndexById(slotId);
        players[idx].pid = playerId;

        players[idx].txtPName.text = pData.name;
        players[idx].txtPName.GetComponent<MeshRenderer>().enabled = true;

        players[idx].imgPlayer.GetComponent<SpriteRenderer>().sprite = sampleImage;

        players[idx].txtPChips.text = pData.chips.ToString("N0");
        players[idx].txtPChips.GetComponent<MeshRenderer>().enabled = true;
        players[idx].txtPLv.text = LevelManager.GetLevel(pData.experience).ToString();
        players[idx].txtPLv.gameObject.SetActive(true);
        players[idx].isAvaliable = false;
        players[idx].spData = pData;

        // fbId must be non-null. The seat keeps sampleImage until the download finishes, and the
        // picture goes on it only if this player still sits there then.
        if (!players[idx].spData.fbId.Equals(string.Empty))
        {
            StartCoroutine(GetFBProfileImage(players[idx].spData.fbId, slotId));
        }
    }

    /// <summary>
    /// Same as AnotherSit except that the displayed chips come from the chips argument instead of
    /// pData.chips.
    /// </summary>
    public void AnotherSitChallenge(int slotId, long playerId, PlayerMP pData, long chips)
    {
        int idx = FindPlayerSlotIndexById(slotId);
        players[idx].pid = playerId;

        players[idx].txtPName.text = pData.name;
        players[idx].txtPName.GetComponent<MeshRenderer>().enabled = true;

        players[idx].imgPlayer.GetComponent<SpriteRenderer>().sprite = sampleImage;

        players[idx].txtPChips.text = chips.ToString("N0");
        players[idx].txtPChips.GetComponent<MeshRenderer>().enabled = true;
        players[idx].txtPLv.text = LevelManager.GetLevel(pData.experience).ToString();
        players[idx].txtPLv.gameObject.SetActive(true);
        players[idx].isAvaliable = false;
        players[idx].spData = pData;

        // As in AnotherSit, a non-empty fbId starts the picture download for this seat.
        if (!players[idx].spData.fbId.Equals(string.Empty))
        {
            StartCoroutine(GetFBProfileImage(players[idx].spData.fbId, slotId));
        }
    }

    /// <summary>
    /// Empties the local player's seat, so Sit or SitChallenge must have set ownPlayerSlot before
    /// this is called.
    /// </summary>
    public void Rise()
    {
        int idx = FindPlayerSlotIndexById(ownPlayerSlot.id);

        players[idx].pid = 0;
        players[idx].txtPName.text = "PName";
        players[idx].txtPName.GetComponent<MeshRenderer>().enabled = false;
        players[idx].imgPlayer.GetComponent<SpriteRenderer>().sprite = defImage;
        players[idx].txtPChips.text = "PChip";
        players[idx].txtPChips.GetComponent<MeshRenderer>().enabled = false;
        players[idx].txtPLv.text = "1";
        players[idx].txtPLv.gameObject.SetActive(false);
        players[idx].isAvaliable = true;
        players[idx].spData = null;

        isSit = false;
    }

    /// <summary>
    /// Empties a seat by its slot id; isSit and ownPlayerSlot are not touched, even if that seat is
    /// the local player's.
    /// </summary>
    public void AnotherRise(int slotid)
    {
        int idx = FindPlayerSlotIndexById(slotid);

        players[idx].pid = 0;
        players[idx].txtPName.text = "PName";
        players[idx].txtPName.GetComponent<MeshRenderer>().enabled = false;
        players[idx].imgPlayer.GetComponent<SpriteRenderer>().sprite = defImage;
        players[idx].txtPChips.text = "PChip";
        players[idx].txtPChips.GetComponent<MeshRenderer>().enabled = false;
        players[idx].txtPLv.text = "1";
        players[idx].txtPLv.gameObject.SetActive(false);
        players[idx].isAvaliable = true;
        players[idx].spData = null;
    }

    /// <summary>
    /// Empties whichever seat this pid occupies and silently does nothing when no seat matches.
    /// </summary>
    public void AnotherRiseByPid(long pid)
    {
        PlayerSlot aPlayer = FindPlayerSlotByPId(pid);
        if (aPlayer == null) return;

        aPlayer.pid = 0;
        aPlayer.txtPName.text = "PName";
        aPlayer.txtPName.GetComponent<MeshRenderer>().enabled = false;
        aPlayer.imgPlayer.GetComponent<SpriteRenderer>().sprite = defImage;
        aPlayer.txtPChips.text = "PChip";
        aPlayer.txtPChips.GetComponent<MeshRenderer>().enabled = false;
        aPlayer.txtPLv.text = "1";
        aPlayer.txtPLv.gameObject.SetActive(false);
        aPlayer.isAvaliable = true;
        aPlayer.spData = null;
    }

    /// <summary>
    /// Picks the label text and colour from the sign of rstChips. Example: -2500 shows a loss
    /// prefix with 2,500 in red (digit grouping follows the current culture), +300 shows 300 in
    /// green, and 0 shows a fixed even label in white.
    /// </summary>
    public void ShowResult(int sid, int rstChips)
    {
        int idx = FindPlayerSlotIndexById(sid);

        if (rstChips > 0)
        {
            players[idx].txtProfit.text = "ได้ " + rstChips.ToString("N0");
            players[idx].txtProfit.color = Color.green;
        }
        else if (rstChips < 0)
        {
            players[idx].txtProfit.text = "เสีย " + (rstChips * -1).ToString("N0");
            players[idx].txtProfit.color = Color.red;
        }
        else
        {
            players[idx].txtProfit.text = "เท่าทุน";
            players[idx].txtProfit.color = Color.white;
        }

        players[idx].txtProfit.gameObject.SetActive(true);

        // Each result restarts the seat's 4-second timer.
        if (hideResultTimers.ContainsKey(sid)) StopCoroutine(hideResultTimers[sid]);
        hideResultTimers[sid] = StartCoroutine(HideResult(sid, 4.0f));
    }

    /// <summary>
    /// Looks the seat up again after the wait rather than holding a slot reference, and puts the
    /// colour back to white as it hides the label.
    /// </summary>
    IEnumerator HideResult(int sid, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);

        int idx = FindPlayerSlotIndexById(sid);
        players[idx].txtProfit.color = Color.white;
        players[idx].txtProfit.gameObject.SetActive(false);
    }

    public void UpdatePlayerChip(int sid, long chips)
    {
        int idx = FindPlayerSlotIndexById(sid);
        players[idx].txtPChips.text = chips.ToString("N0");
    }

    public void UpdateImageAvatar(int sid, Sprite spImage)
    {
        int idx = FindPlayerSlotIndexById(sid);
        players[idx].imgPlayer.GetComponent<SpriteRenderer>().sprite = spImage;
    }

    public void UpdatePlayerLevel(int sid, long exp)
    {
        int idx = FindPlayerSlotIndexById(sid);
        players[idx].txtPLv.text = LevelManager.GetLevel(exp).ToString();
    }

    /// <summary>
    /// Throws if sid matches no seat, since the -1 index is used unchecked.
    /// </summary>
    public bool IsSlotAvaliable(int sid)
    {
        bool retOut = false;
        int idx = FindPlayerSlotIndexById(sid);

        retOut = players[idx].isAvaliable;

        return retOut;
    }

    /// <summary>
    /// Opens the profile panel for an occupied seat; empty seats are ignored. The seat's spData is
    /// first replaced with fresh data from GameManagerMP, so every field shown below comes from
    /// that refreshed copy.
    /// </summary>
    public void ViewInfo(int sid)
    {
        int idx = FindPlayerSlotIndexById(sid);
        if (players[idx].isAvaliable)
            return;

        curViewPid = players[idx].spData.id;
        players[idx].spData = GameManagerMP.GetPlayerData(players[idx].spData.id);

        imgAvatar.sprite = players[idx].imgPlayer.GetComponent<SpriteRenderer>().sprite;
        txtPInfoId.text = "ID : " + players[idx].spData.id;
        txtPInfoName.text = players[idx].spData.name;
        txtPInfoChips.text = players[idx].spData.chips.ToString("N0");
        txtPInfoLevel.text = "Lv "+LevelManager.GetLevel(players[idx].spData.experience).ToString();
        txtPInfoPlayCount.text = "จำนวนครั้งที่เล่น : " + players[idx].spData.playCount.ToString("N0");
        txtPInfoWinCount.text = "จำนวนครั้งที่ชนะ : " + players[idx].spData.winCount.ToString("N0");

        string curPid = players[idx].spData.id.ToString();
        // Ids are compared as strings. The add-friend button appears only when the profile is not
        // the local user, not already a friend and not already sent a request.
        if (!CombuManager.localUser.id.Equals(curPid) && 
            !ApplicationModelMP.friendIds.Contains(curPid) && 
            !ApplicationModelMP.sendFriendRequestIds.Contains(curPid))
        {
            btnSendFriendRequest.gameObject.SetActive(true);
        }
        else
        {
            btnSendFriendRequest.gameObject.SetActive(false);
        }

        // The rank row is shown only if at least one of the three counts is 1 or more; otherwise
        // all three labels are hidden together. The challenge row below works the same way.
        if (players[idx].spData.winrank1 >= 1 || players[idx].spData.winrank2 >= 1 || players[idx].spData.winrank3 >= 1)
        {
            txtWinRank1.text = players[idx].spData.winrank1.ToString("N0");
            txtWinRank2.text = players[idx].spData.winrank2.ToString("N0");
            txtWinRank3.text = players[idx].spData.winrank3.ToString("N0");
            txtWinRank1.gameObject.SetActive(true);
            txtWinRank2.gameObject.SetActive(true);
            txtWinRank3.gameObject.SetActive(true);
        }
        else
        {
            txtWinRank1.gameObject.SetActive(false);
            txtWinRank2.gameObject.SetActive(false);
            txtWinRank3.gameObject.SetActive(false);
        }

        if (players[idx].spData.winchallenge1 >= 1 || players[idx].spData.winchallenge2 >= 1 || players[idx].spData.winchallenge3 >= 1)
        {
            txtWinChallenge1.text = players[idx].spData.winchallenge1.ToString("N0");
            txtWinChallenge2.text = players[idx].spData.winchallenge2.ToString("N0");
            txtWinChallenge3.text = players[idx].spData.winchallenge3.ToString("N0");
            txtWinChallenge1.gameObject.SetActive(true);
            txtWinChallenge2.gameObject.SetActive(true);
            txtWinChallenge3.gameObject.SetActive(true);
        }
        else
        {
            txtWinChallenge1.gameObject.SetActive(false);
            txtWinChallenge2.gameObject.SetActive(false);
            txtWinChallenge3.gameObject.SetActive(false);
        }

        pnPlayerInfoGO.SetActive(true);
    }

    /// <summary>
    /// Invoke calls CloseView by name after 0.2 s, so renaming that method breaks the close without
    /// any compile error.
    /// </summary>
    public void CloseViewInfo()
    {
        Invoke("CloseView", 0.2f);
    }

    public void SendAddFriendRequest()
    {
        if(curViewPid == 0) return;
        // The button is hidden at once, whether or not the request later succeeds.
        btnSendFriendRequest.gameObject.SetActive(false);

        // The id is taken now, as another profile may be open by the time the server answers.
        string reqPid = curViewPid.ToString();
        CombuManager.localUser.AddContact(reqPid, eContactType.Request, (bool success, string error) => {
            if (success)
            {
                // The id is recorded only on success, so after a failed request ViewInfo offers
                // the button again the next time the profile is opened.
                ApplicationModelMP.sendFriendRequestIds.Add(reqPid);
            }
        });
    }

    public void ShowLevelUpBonus(int chips)
    {
        txtBonusChips.text = "+"+chips.ToString("N0");
        pnLevelupBonusGO.SetActive(true);
    }

    public void CloseLevelUpBonus()
    {
        // Like CloseViewInfo, this calls CloseLvBonus by name after 0.2 s.
        Invoke("CloseLvBonus", 0.2f);
    }

    void CloseView()
    {
        pnPlayerInfoGO.SetActive(false);
    }

    void CloseLvBonus()
    {
        pnLevelupBonusGO.SetActive(false);
    }

    //-------------------------[ @Coroutine ]------------------------
    public IEnumerator GetFBProfileImage(string pFbId, int sid)
    {
        // Fetches the public profile picture for pFbId. On a WWW error, or once another player
        // sits there, the seat keeps the sprite it already has.
        string fbImageUrl = "http://graph.facebook.com/" + pFbId + "/picture?type=large";
        WWW www = new WWW(fbImageUrl);
        yield return www;

        // The seat is looked up again after the download, because its occupant may have changed
        // while the request was waiting.
        PlayerMP seated = players[FindPlayerSlotIndexById(sid)].spData;
        if (www.error == null && seated != null && seated.fbId == pFbId)
        {
            Texture2D texture = www.texture;

            // The picture is forced to 200 by 200 whatever its shape, so a 400 by 300 image is
            // stretched to a square.
            int newSize = 200;
            Texture2D resizedTexture = ScaleTexture(texture, newSize, newSize);
            // The downloaded texture is destroyed once ScaleTexture has copied it; only the
            // resized copy lives on, inside the new sprite.
            Destroy(texture);

            Rect rec = new Rect(0, 0, resizedTexture.width, resizedTexture.height);
            Vector2 pivot = new Vector2(0.5f, 0.5f);

            Sprite newSprite = Sprite.Create(resizedTexture, rec, pivot);

            UpdateImageAvatar(sid, newSprite);
        }
        // Runs on every path, including errors and the case where the seat changed hands.
        www.Dispose();
    }
    //---------------------------------------------------------------

    /// <summary>
    /// Scales the texture data of the given texture.
    /// </summary>
    /// <param name="source">Texture to scale</param>
    /// <param name="targetWidth">New width</param>
    /// <param name="targetHeight">New height</param>
    public static Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        // Builds a new texture in the source's format without mipmaps and fills it pixel by pixel.
        // Each pixel samples the source bilinearly at col/width and row/height; for a 200 wide
        // result, column 100 samples at u = 0.5, the source's horizontal middle. Apply uploads the
        // pixels once, after the loops.
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, false);
        for (int row = 0; row < result.height; ++row)
        {
            for (int col = 0; col < result.width; ++col)
            {
                Color newColor = source.GetPixelBilinear((float)col / (float)result.width, (float)row / (float)result.height);
                result.SetPixel(col, row, newColor);
            }
        }

        result.Apply();
        return result;
    }


    /// <summary>
    /// Shows the message in the seat's bubble, sizes the bubble to the text and appends a line to
    /// the room history. The seat's message object must have a child named imgBgChat.
    /// </summary>
    public void ShowChatMessage(int sid, string msg)
    {
        int idx = FindPlayerSlotIndexById(sid);
        players[idx].txtMessage.text = msg;
        players[idx].txtMessage.gameObject.SetActive(true);
        //Auto resize
        Transform bg = players[idx].txtMessage.transform.Find("imgBgChat").GetComponent<Transform>();
        Vector3 vBg = bg.localScale;
        // Only the x scale changes with text length. Up to 10 characters gives 7.1, 11 to 20 gives
        // 11.0, and more than 20 gives 16.0; a 15-character message gets 11.0.
        float xBg = 7.1f;
        if (msg.Length > 20)
        {
            xBg = 16.0f;
        }
        else if (msg.Length > 10)
        {
            xBg = 11.0f;
        }
        bg.localScale = new Vector3(xBg, vBg.y, vBg.z);

        //show room chat history
        string txt = players[idx].txtPName.text + " : " + msg;
        if (chatHistory.Count < maxChat)
        {
            chatHistory.Add(txt);
        }
        else
        {
            // Keeps the history at maxChat lines. The 14th message removes index 0 and appends, so
            // the count stays 13 and the newest line is last.
            chatHistory.RemoveAt(0);
            chatHistory.Add(txt);
        }

        UpdateChatHistoryUI();

        // Each call restarts the seat's 5-second timer.
        if (hideChatTimers.ContainsKey(sid)) StopCoroutine(hideChatTimers[sid]);
        hideChatTimers[sid] = StartCoroutine(HideChatMessage(sid, 5.0f));
    }

    IEnumerator HideChatMessage(int sid, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        int idx = FindPlayerSlotIndexById(sid);
        players[idx].txtMessage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Copies the history into the labels in order and hides the labels with no entry. If there are
    /// fewer labels than entries, the entries past the last label are not shown.
    /// </summary>
    void UpdateChatHistoryUI()
    {
        int size = txtChatHistory.Length;
        int count = chatHistory.Count;
        for (int i = 0; i < size; i++)
        {
            if (i < count)
            {
                txtChatHistory[i].text = chatHistory[i];
                txtChatHistory[i].gameObject.SetActive(true);
            }
            else
            {
                txtChatHistory[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// eid must be a valid index into emotions. Emotions and word art share the seat's imgEmotion
    /// object and its timer, so either one replaces the other.
    /// </summary>
    public void ShowEmotion(int sid, int eid)
    {
        int idx = FindPlayerSlotIndexById(sid);
        players[idx].imgEmotion.GetComponent<SpriteRenderer>().sprite = emotions[eid];
        players[idx].imgEmotion.SetActive(true);

        //restart the seat's hide timer
        if (hideEmoTimers.ContainsKey(sid)) StopCoroutine(hideEmoTimers[sid]);
        hideEmoTimers[sid] = StartCoroutine(HideEmotion(sid, 2.0f));
    }

    /// <summary>
    /// wid must be a valid index into wordarts.
    /// </summary>
    public void ShowWordart(int sid, int wid)
    {
        int idx = FindPlayerSlotIndexById(sid);
        players[idx].imgEmotion.GetComponent<SpriteRenderer>().sprite = wordarts[wid];
        players[idx].imgEmotion.SetActive(true);

        //restart the seat's hide timer
        if (hideEmoTimers.ContainsKey(sid)) StopCoroutine(hideEmoTimers[sid]);
        hideEmoTimers[sid] = StartCoroutine(HideEmotion(sid, 2.0f));
    }

    /// <summary>
    /// Each seat has one hide timer, which ShowEmotion and ShowWordart restart. Example: shown at
    /// 0 s and again at 1.5 s, the seat's picture hides at 3.5 s, whatever other seats show.
    /// </summary>
    IEnumerator HideEmotion(int sid, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        int idx = FindPlayerSlotIndexById(sid);
        players[idx].imgEmotion.SetActive(false);
    }
}

/// <summary>
/// Player data filled from outside and shown by PlayerManagerMP. Chips and the six win counters use
/// the anti-cheat library's types, which this class reads like plain numbers.
/// </summary>
[Serializable]
public class PlayerMP
{
    public long id;
    /// <summary>
    /// An empty string skips the profile picture download in AnotherSit and AnotherSitChallenge.
    /// GetFBProfileImage compares it with the requested id to detect a change of occupant.
    /// </summary>
    public string fbId;
    public string name;
    public ObscuredLong chips;
    public int diamonds;
    public int playCount;
    public int winCount;
    /// <summary>
    /// Total experience; LevelManager.GetLevel converts it to the level shown on seats and in the
    /// profile panel.
    /// </summary>
    public long experience;
    public ObscuredInt winrank1;
    public ObscuredInt winrank2;
    public ObscuredInt winrank3;
    public ObscuredInt winchallenge1;
    public ObscuredInt winchallenge2;
    public ObscuredInt winchallenge3;
}
