using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The table scene as Unity would load it, built in the engine stand-in: nine seats tagged PS0 to
/// PS8, the board with a field for every bet id, the bowl, the chip to clone, and the Loader with
/// its start-up objects. Art is blank placeholders.
/// </summary>
public class TableScene
{
    /// <summary>
    /// The board gets one field per id: the six singles first, then these 23 pairs, 29 fields in
    /// all.
    /// </summary>
    public static readonly int[] singleIds = { 1, 2, 3, 4, 5, 6 };
    public static readonly int[] pairIds = { 12, 13, 14, 15, 16, 23, 24, 25, 26, 31, 34, 35, 36, 42, 43, 45, 46, 51, 53, 56, 61, 62, 64 };

    public PlayerManagerMP players;
    public BoardManagerMP board;
    public KratipManagerMP kratip;
    public GameObject loaderPrefab;
    public GameObject gameManagerPrefab;

    /// <summary>
    /// NewScene must come first, because every GameObject built below adds itself to the scene list
    /// it clears.
    /// </summary>
    public TableScene()
    {
        EngineHost.NewScene();
        players = BuildSeats();
        board = BuildBoard();
        kratip = BuildBowl();

        gameManagerPrefab = EngineHost.Prefab("gameManager");
        // The game manager is a prefab, so adding the component here does not run its Awake.
        GameManagerMP gm = gameManagerPrefab.AddComponent<GameManagerMP>();
        gm.playerScript = players;
        gm.myChips = DataManager.valChipLv1Arr.Select(v => new GameManagerMP.MyChip { value = v, imageEffect = BlankSprite() }).ToArray();

        loaderPrefab = EngineHost.Prefab("Loader");
        Loader loader = loaderPrefab.AddComponent<Loader>();
        loader.gameManager = gameManagerPrefab;
        loader.soundManager = EngineHost.Prefab("soundManager");
    }

    /// <summary>
    /// Loads the scene: the Loader wakes and creates its start-up objects, a frame runs, and the
    /// seats, board and bowl are set up.
    /// </summary>
    public void Start()
    {
        // Cloning puts the Loader into the scene and runs Awake on each cloned component.
        Object.Instantiate(loaderPrefab);
        // This one frame runs Start and Update on the new behaviours before the setup calls.
        EngineHost.RunFrame(1f / 60f);
        players.PlayerSetup();
        board.SetupScene();
        kratip.KratipSetup();
    }

    /// <summary>
    /// Runs frames until no chip is in flight, at most ten seconds of them.
    /// </summary>
    public static void RunUntilLanded()
    {
        // At 1/60 s a frame, 600 frames is ten seconds. Only ChipMove components on active scene
        // objects count, so the out-of-scene ChipMove prefab never holds the loop open.
        for (int i = 0; i < 600 && Object.FindObjectsOfType<ChipMove>().Length > 0; i++)
            EngineHost.RunFrame(1f / 60f);
    }

    PlayerManagerMP BuildSeats()
    {
        // The playerManager object is in the scene, so the component's Awake runs before any field
        // below is set.
        PlayerManagerMP pm = new GameObject("playerManager").AddComponent<PlayerManagerMP>();
        pm.players = new PlayerManagerMP.PlayerSlot[9];
        for (int i = 0; i < 9; i++)
        {
            // Seats stand in a row at y = -3: seat 0 at x = -4 and seat 8 at x = 4.
            GameObject seat = Place(new GameObject("PS" + i), -4f + i, -3f);
            // The tag PS0 to PS8 is what FindGameObjectWithTag looks seats up by.
            seat.tag = "PS" + i;
            TextMesh message = Label("txtMessage", seat);
            // The chat background is a child of the message label and is stretched to 7.1 times
            // its width.
            Child("imgBgChat", message.gameObject).transform.localScale = new Vector3(7.1f, 1f, 1f);
            pm.players[i] = new PlayerManagerMP.PlayerSlot(i, 0, Label("txtPName", seat), Picture("imgPlayer", seat), Label("txtPChips", seat),
                Label("txtPLv", seat), Picture("imgEmotion", seat), Label("txtProfit", seat), message, null);
        }
        pm.defImage = BlankSprite();
        pm.sampleImage = BlankSprite();
        pm.pnPlayerInfoGO = new GameObject("pnPlayerInfo");
        pm.imgAvatar = new GameObject("imgAvatar").AddComponent<Image>();
        pm.txtPInfoId = UiText("txtPInfoId");
        pm.txtPInfoName = UiText("txtPInfoName");
        pm.txtPInfoChips = UiText("txtPInfoChips");
        pm.txtPInfoLevel = UiText("txtPInfoLevel");
        pm.txtPInfoPlayCount = UiText("txtPInfoPlayCount");
        pm.txtPInfoWinCount = UiText("txtPInfoWinCount");
        pm.btnSendFriendRequest = new GameObject("btnSendFriendRequest").AddComponent<Button>();
        pm.pnLevelupBonusGO = new GameObject("pnLevelupBonus");
        pm.txtBonusChips = UiText("txtBonusChips");
        pm.txtWinRank1 = UiText("txtWinRank1");
        pm.txtWinRank2 = UiText("txtWinRank2");
        pm.txtWinRank3 = UiText("txtWinRank3");
        pm.txtWinChallenge1 = UiText("txtWinChallenge1");
        pm.txtWinChallenge2 = UiText("txtWinChallenge2");
        pm.txtWinChallenge3 = UiText("txtWinChallenge3");
        // Thirteen chat history lines, txtChat0 to txtChat12.
        pm.txtChatHistory = Enumerable.Range(0, 13).Select(i => UiText("txtChat" + i)).ToArray();
        pm.emotions = Enumerable.Range(0, 4).Select(i => BlankSprite()).ToArray();
        pm.wordarts = Enumerable.Range(0, 4).Select(i => BlankSprite()).ToArray();
        return pm;
    }

    BoardManagerMP BuildBoard()
    {
        BoardManagerMP bm = new GameObject("boardManager").AddComponent<BoardManagerMP>();
        int[] ids = singleIds.Concat(pairIds).ToArray();
        bm.channelBoard = new BoardManagerMP.ChannelBoard[ids.Length];
        for (int i = 0; i < ids.Length; i++)
        {
            GameObject field = new GameObject("Field" + ids[i]);
            // Only the chip image is placed; its field stays at the origin. Integer division makes
            // rows of six, so field index 7 sits at x = -3 + 1 = -2 and y = 1 - 1 * 0.5 = 0.5.
            GameObject image = Place(Picture("imageChips", field), -3f + i % 6, 1f - i / 6 * 0.5f);
            // The last argument is 1 for the single ids (below 10) and 5 for the pair ids.
            bm.channelBoard[i] = new BoardManagerMP.ChannelBoard(ids[i], field, image, Label("textChips", field), Label("textChipsAll", field), ids[i] < 10 ? 1 : 5);
        }
        // One block per face 1 to 6, stored at indexes 0 to 5 and switched off below.
        bm.spResultBlackBlocks = Enumerable.Range(1, 6).Select(f => new GameObject("Block" + f)).ToArray();
        foreach (GameObject block in bm.spResultBlackBlocks)
            block.SetActive(false);
        // Eleven placeholder call texts, call0 to call10.
        bm.resultCallTextList = Enumerable.Range(0, 11).Select(i => "call" + i).ToArray();

        // The ChipMove prefab stays out of the scene; only its clones are in flight and get
        // updated.
        bm.ChipMoveGO = EngineHost.Prefab("ChipMove");
        bm.ChipMoveGO.AddComponent<SpriteRenderer>();
        bm.ChipMoveGO.AddComponent<ChipMove>();
        return bm;
    }

    KratipManagerMP BuildBowl()
    {
        KratipManagerMP km = new GameObject("kratipManager").AddComponent<KratipManagerMP>();
        // The bowl sits at (0, 2), and its parts are created at that position.
        km.kratipObj = Place(new GameObject("kratip"), 0f, 2f);
        km.goClose = Child("goClose", km.kratipObj);
        km.goOpen = Child("goOpen", km.kratipObj);
        km.goDiceShow1 = Picture("goDiceShow1", km.kratipObj);
        km.goDiceShow2 = Picture("goDiceShow2", km.kratipObj);
        km.goDiceShow3 = Picture("goDiceShow3", km.kratipObj);
        km.txtResult = Label("txtResult", km.kratipObj);
        km.currentResult = Dice("current");
        km.historyResults = Enumerable.Range(1, 10).Select(i => Dice("history" + i)).ToArray();
        return km;
    }

    /// <summary>
    /// The three dice pictures have no parent, so they stay at the origin.
    /// </summary>
    static KratipManagerMP.ResultDice Dice(string name)
    {
        return new KratipManagerMP.ResultDice(Picture(name + "1", null), Picture(name + "2", null), Picture(name + "3", null));
    }

    public static Sprite BlankSprite()
    {
        return Sprite.Create(new Texture2D(1, 1, TextureFormat.RGBA32, false), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// A child is moved to its parent's position; with a null parent the object is a root at the
    /// origin.
    /// </summary>
    public static GameObject Child(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            go.transform.position = parent.transform.position;
        }
        return go;
    }

    public static GameObject Place(GameObject go, float x, float y)
    {
        go.transform.position = new Vector3(x, y, 0f);
        return go;
    }

    /// <summary>
    /// The MeshRenderer goes on first, and the TextMesh is what the caller keeps.
    /// </summary>
    public static TextMesh Label(string name, GameObject parent)
    {
        GameObject go = Child(name, parent);
        go.AddComponent<MeshRenderer>();
        return go.AddComponent<TextMesh>();
    }

    public static GameObject Picture(string name, GameObject parent)
    {
        GameObject go = Child(name, parent);
        go.AddComponent<SpriteRenderer>().sprite = BlankSprite();
        return go;
    }

    static Text UiText(string name)
    {
        return new GameObject(name).AddComponent<Text>();
    }
}
