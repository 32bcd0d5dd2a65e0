/*
 * Exercises PlayerManagerMP's seats in the full scene TableScene builds: sitting and rising, seat
 * updates, round results, the info panel, friend requests, chat, emotions, texture scaling and
 * downloading another player's Facebook picture. The constructor starts the scene, makes own the
 * own player and resets the static guest flag, profile image, friend lists and
 * CombuManager.localUser, because those outlive a test instance. Timers advance through RunFor in
 * 0.1 s frames, and the download tests route HttpClient through a one-request server on loopback,
 * so request and response stay inside the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Combu;
using UnityEngine;
using Xunit;

/// <summary>
/// The seats of the table, in the scene the example builds.
/// </summary>
public class SeatTests
{
    readonly TableScene scene = new TableScene();
    readonly PlayerManagerMP pm;
    /// <summary>
    /// Experience 150 is level 3 and 99 is level 1, matching LevelTests.
    /// </summary>
    readonly PlayerMP own = new PlayerMP { id = 1, fbId = string.Empty, name = "Player", chips = 123456, experience = 150 };
    readonly PlayerMP other = new PlayerMP { id = 2, fbId = string.Empty, name = "Guest", chips = 50000, experience = 99, playCount = 1200, winCount = 7 };

    public SeatTests()
    {
        scene.Start();
        pm = scene.players;
        pm.ownPlayer = own;
        ApplicationModelMP.isGuestUser = false;
        ApplicationModelMP.fbProfileImage = null;
        ApplicationModelMP.friendIds.Clear();
        ApplicationModelMP.sendFriendRequestIds.Clear();
        // The local user's id 1 equals own.id, while other's id 2 is the one friend requests use.
        CombuManager.localUser = new CombuMyUser { id = "1" };
    }

    Sprite SeatSprite(int sid) => pm.players[sid].imgPlayer.GetComponent<SpriteRenderer>().sprite;

    static void RunFor(float seconds)
    {
        // Rounds to whole 0.1 s frames, so 3.9 runs 39 frames and 0.1 runs one.
        for (int i = 0, n = (int)Math.Round(seconds * 10); i < n; i++)
            EngineHost.RunFrame(0.1f);
    }

    /// <summary>
    /// The state every emptied seat returns to: pid 0, placeholder texts, hidden name, chips and
    /// level, the default image, and available again.
    /// </summary>
    void AssertEmpty(PlayerManagerMP.PlayerSlot seat)
    {
        Assert.Equal(0, seat.pid);
        Assert.Equal(("PName", "PChip", "1"), (seat.txtPName.text, seat.txtPChips.text, seat.txtPLv.text));
        Assert.False(seat.txtPName.GetComponent<MeshRenderer>().enabled || seat.txtPChips.GetComponent<MeshRenderer>().enabled || seat.txtPLv.gameObject.activeSelf);
        Assert.Same(pm.defImage, seat.imgPlayer.GetComponent<SpriteRenderer>().sprite);
        Assert.True(seat.isAvaliable);
    }

    [Fact]
    public void SittingDownSeatsTheOwnPlayer()
    {
        // Seat 2 takes the own player: 123456 chips format as 123,456, 150 experience as level 3,
        // and with no profile image the sample image shows.
        pm.Sit(2, 1);

        PlayerManagerMP.PlayerSlot seat = pm.players[2];
        Assert.Same(seat, pm.ownPlayerSlot);
        Assert.Equal(("Player", "123,456", "3"), (seat.txtPName.text, seat.txtPChips.text, seat.txtPLv.text));
        Assert.True(seat.txtPName.GetComponent<MeshRenderer>().enabled && seat.txtPChips.GetComponent<MeshRenderer>().enabled && seat.txtPLv.gameObject.activeSelf);
        Assert.Same(pm.sampleImage, SeatSprite(2));
        Assert.False(pm.IsSlotAvaliable(2));
        Assert.True(pm.IsSlotAvaliable(3));
        Assert.Same(own, seat.spData);
        Assert.True(pm.isSit);
    }

    [Fact]
    public void TheFacebookPictureIsUsedOnlyForANonGuestWhoHasOne()
    {
        ApplicationModelMP.fbProfileImage = TableScene.BlankSprite();
        pm.Sit(0, 1);
        Assert.Same(ApplicationModelMP.fbProfileImage, SeatSprite(0));

        // Guest status wins over an existing profile image, and SitChallenge shows the given
        // 7000000 instead of the player's own chips.
        ApplicationModelMP.isGuestUser = true;
        pm.SitChallenge(1, 1, 7000000);
        Assert.Same(pm.sampleImage, SeatSprite(1));
        Assert.Equal("7,000,000", pm.players[1].txtPChips.text);
        Assert.Same(pm.players[1], pm.ownPlayerSlot);
    }

    [Fact]
    public void AnotherPlayerSitsAndEverySeatEmptiesAgain()
    {
        pm.AnotherSit(5, 2, other);
        pm.AnotherSitChallenge(6, 3, new PlayerMP { id = 3, fbId = string.Empty, name = "Third", experience = 225 }, 90000);
        pm.Sit(7, 1);

        Assert.Equal(("Guest", "50,000", "1"), (pm.players[5].txtPName.text, pm.players[5].txtPChips.text, pm.players[5].txtPLv.text));
        Assert.Equal(("Third", "90,000", "4"), (pm.players[6].txtPName.text, pm.players[6].txtPChips.text, pm.players[6].txtPLv.text));
        Assert.Same(pm.sampleImage, SeatSprite(6));
        Assert.Equal(3, pm.players[6].pid);

        // An unknown pid leaves every seat as it was; pid 3 then empties seat 6.
        pm.AnotherRiseByPid(99);
        Assert.Equal(3, pm.players[6].pid);
        pm.AnotherRiseByPid(3);
        AssertEmpty(pm.players[6]);
        pm.AnotherRise(5);
        AssertEmpty(pm.players[5]);
        // Rise empties the own seat, 7 here, and drops its player data.
        pm.Rise();
        AssertEmpty(pm.players[7]);
        Assert.Null(pm.players[7].spData);
        Assert.False(pm.isSit);

        pm.Sit(8, 1);
        // PlayerSetup empties every seat, including an own seat taken just before.
        pm.PlayerSetup();
        Assert.All(pm.players, AssertEmpty);
    }

    [Fact]
    public void ASeatsChipsLevelAndPictureAreUpdated()
    {
        pm.AnotherSit(3, 2, other);
        Sprite picture = TableScene.BlankSprite();

        // Experience 150 sets the label to level 3, and the given picture replaces the sample
        // image.
        pm.UpdatePlayerChip(3, 1234567);
        pm.UpdatePlayerLevel(3, 150);
        pm.UpdateImageAvatar(3, picture);

        Assert.Equal(("1,234,567", "3"), (pm.players[3].txtPChips.text, pm.players[3].txtPLv.text));
        Assert.Same(picture, SeatSprite(3));
    }

    [Fact]
    public void ARoundResultShowsInItsColourAndHidesAfterFourSeconds()
    {
        TextMesh profit = pm.players[4].txtProfit;
        // A negative result shows red, zero white and a positive one green, with the amount
        // thousands-separated.
        pm.ShowResult(4, -1500);
        Assert.Equal(("เสีย 1,500", Color.red), (profit.text, profit.color));
        pm.ShowResult(4, 0);
        Assert.Equal(("เท่าทุน", Color.white), (profit.text, profit.color));
        pm.ShowResult(4, 2500);
        Assert.Equal(("ได้ 2,500", Color.green), (profit.text, profit.color));
        Assert.True(profit.gameObject.activeSelf);

        // Still shown after 39 frames and hidden at the 40th (4.0 s), with the colour reset to
        // white.
        RunFor(3.9f);
        Assert.True(profit.gameObject.activeSelf);
        RunFor(0.1f);
        Assert.False(profit.gameObject.activeSelf);
        Assert.Equal(Color.white, profit.color);
    }

    [Fact]
    public void ViewingAPlayerFillsTheInfoPanel()
    {
        // Set before sitting; the panel then shows 2 for that challenge and 0 for the first.
        other.winchallenge2 = 2;
        pm.AnotherSit(4, 2, other);

        pm.ViewInfo(4);

        // The panel copies the seat's sprite and the player's data; experience 99 shows as Lv 1.
        Assert.True(pm.pnPlayerInfoGO.activeSelf);
        Assert.Same(SeatSprite(4), pm.imgAvatar.sprite);
        Assert.Equal(new[] { "ID : 2", "Guest", "50,000", "Lv 1", "จำนวนครั้งที่เล่น : 1,200", "จำนวนครั้งที่ชนะ : 7" },
            new[] { pm.txtPInfoId, pm.txtPInfoName, pm.txtPInfoChips, pm.txtPInfoLevel, pm.txtPInfoPlayCount, pm.txtPInfoWinCount }.Select(t => t.text));
        // Unset win ranks hide their rows, while the first challenge row stays shown with 0.
        Assert.False(pm.txtWinRank1.gameObject.activeSelf || pm.txtWinRank3.gameObject.activeSelf);
        Assert.True(pm.txtWinChallenge1.gameObject.activeSelf);
        Assert.Equal(("0", "2"), (pm.txtWinChallenge1.text, pm.txtWinChallenge2.text));
        // The button shows since player 2 is not the viewer, not a friend and not yet asked.
        Assert.True(pm.btnSendFriendRequest.gameObject.activeSelf);

        pm.CloseViewInfo();
        // The panel closes after a delay: still open after one 0.1 s frame, closed after two.
        RunFor(0.1f);
        Assert.True(pm.pnPlayerInfoGO.activeSelf);
        RunFor(0.1f);
        Assert.False(pm.pnPlayerInfoGO.activeSelf);
    }

    [Fact]
    public void TheFriendRequestButtonShowsOnlyForSomeoneNewAndAnEmptySeatShowsNothing()
    {
        pm.Sit(0, 1);
        pm.AnotherSit(4, 2, other);
        pm.pnPlayerInfoGO.SetActive(false);

        // Viewing the empty seat 5 does nothing, so the panel stays closed.
        pm.ViewInfo(5);
        Assert.False(pm.pnPlayerInfoGO.activeSelf);

        // The own seat never gets the button, and once "2" is in friendIds neither does player 2.
        pm.ViewInfo(0);
        Assert.False(pm.btnSendFriendRequest.gameObject.activeSelf);

        ApplicationModelMP.friendIds.Add("2");
        pm.ViewInfo(4);
        Assert.False(pm.btnSendFriendRequest.gameObject.activeSelf);
    }

    [Fact]
    public void AFriendRequestIsSentOnceForTheViewedPlayer()
    {
        pm.btnSendFriendRequest.gameObject.SetActive(true);
        // With no player viewed yet, sending records nothing and leaves the button as it was.
        pm.SendAddFriendRequest();
        Assert.Empty(ApplicationModelMP.sendFriendRequestIds);
        Assert.True(pm.btnSendFriendRequest.gameObject.activeSelf);

        pm.AnotherSit(4, 2, other);
        pm.ViewInfo(4);
        pm.SendAddFriendRequest();

        // After a request the id is recorded once and the button hides, and it stays hidden on a
        // later view.
        Assert.Equal(new[] { "2" }, ApplicationModelMP.sendFriendRequestIds);
        Assert.False(pm.btnSendFriendRequest.gameObject.activeSelf);
        pm.ViewInfo(4);
        Assert.False(pm.btnSendFriendRequest.gameObject.activeSelf);
    }

    [Fact]
    public void TheLevelUpBonusShowsAndClosesAMomentLater()
    {
        pm.pnLevelupBonusGO.SetActive(false);
        pm.ShowLevelUpBonus(25000);
        // The amount gets a plus sign and a thousands separator; closing waits the same short
        // delay as CloseViewInfo.
        Assert.Equal("+25,000", pm.txtBonusChips.text);
        Assert.True(pm.pnLevelupBonusGO.activeSelf);

        pm.CloseLevelUpBonus();
        RunFor(0.1f);
        Assert.True(pm.pnLevelupBonusGO.activeSelf);
        RunFor(0.1f);
        Assert.False(pm.pnLevelupBonusGO.activeSelf);
    }

    [Fact]
    public void AChatMessageShowsInABubbleAndTheHistory()
    {
        pm.AnotherSit(4, 2, other);
        TextMesh message = pm.players[4].txtMessage;
        Transform bubble = message.transform.Find("imgBgChat");

        pm.ShowChatMessage(4, new string('a', 10));
        // The bubble width follows message length: 10 characters give 7.1, 20 give 11.0 and 28
        // give 16.0.
        Assert.Equal(7.1f, bubble.localScale.x);
        pm.ShowChatMessage(4, new string('b', 20));
        Assert.Equal(11.0f, bubble.localScale.x);
        pm.ShowChatMessage(4, "hello everyone at this table");
        Assert.Equal(16.0f, bubble.localScale.x);
        Assert.Equal("hello everyone at this table", message.text);
        Assert.True(message.gameObject.activeSelf);
        Assert.Equal("Guest : hello everyone at this table", pm.txtChatHistory[2].text);
        Assert.False(pm.txtChatHistory[3].gameObject.activeSelf);

        // Within 5 s the bubble text hides again.
        RunFor(5f);
        Assert.False(message.gameObject.activeSelf);
    }

    [Fact]
    public void TheChatHistoryKeepsTheLastThirteenLines()
    {
        pm.AnotherSit(4, 2, other);
        for (int i = 1; i <= 14; i++)
            pm.ShowChatMessage(4, "m" + i);

        Assert.Equal(Enumerable.Range(2, 13).Select(i => "Guest : m" + i), pm.txtChatHistory.Select(t => t.text));
        Assert.All(pm.txtChatHistory, t => Assert.True(t.gameObject.activeSelf));
    }

    [Fact]
    public void EmotionsShareOneHideTimer()
    {
        GameObject emotion = pm.players[4].imgEmotion;
        pm.ShowEmotion(4, 1);
        Assert.Same(pm.emotions[1], emotion.GetComponent<SpriteRenderer>().sprite);
        RunFor(1.5f);
        // The wordart arrives 1.5 s after the emotion and replaces its sprite on the same image.
        pm.ShowWordart(4, 2);
        Assert.Same(pm.wordarts[2], emotion.GetComponent<SpriteRenderer>().sprite);

        // At 3.4 s the image still shows; it hides at 3.5 s, 2.0 s after the wordart, so the later
        // call decides when the shared image hides.
        RunFor(1.9f);
        Assert.True(emotion.activeSelf);
        RunFor(0.1f);
        Assert.False(emotion.activeSelf);
    }

    [Fact]
    public void ScalingSamplesBetweenTheSourcePixels()
    {
        Texture2D source = new Texture2D(2, 1, TextureFormat.RGBA32, false);
        source.SetPixel(0, 0, Color.black);
        source.SetPixel(1, 0, Color.white);

        // Doubling a black-then-white 2x1 texture to 4x2 keeps RGBA32, and the red channel at the
        // four column centres reads 0, 0, 0.5 and 1.
        Texture2D scaled = PlayerManagerMP.ScaleTexture(source, 4, 2);

        Assert.Equal((4, 2, TextureFormat.RGBA32), (scaled.width, scaled.height, scaled.format));
        float[] row = Enumerable.Range(0, 4).Select(x => scaled.GetPixelBilinear((x + 0.5f) / 4, 0.25f).r).ToArray();
        Assert.Equal(new[] { 0f, 0f, 0.5f, 1f }, row);
    }

    // A 2x2 PNG: red and green on top, blue and white below.
    static readonly byte[] picture = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAIAAAACCAYAAABytg0kAAAAEklEQVR4nGP4z8DwHwyBNBgAAEnICff5q7YNAAAAAElFTkSuQmCC");

    /// <summary>
    /// Seats a player with a Facebook id while HttpClient's proxy is a server on loopback that
    /// answers with the given status and body; no request leaves the machine.
    /// </summary>
    List<string> SeatWithPicture(int status)
    {
        // Port 0 lets the system pick a free loopback port, read back below for the proxy address.
        var requests = new List<string>();
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Task.Run(async () =>
        {
            using TcpClient client = await listener.AcceptTcpClientAsync();
            NetworkStream stream = client.GetStream();
            var reader = new StreamReader(stream, Encoding.ASCII);
            // The request line is kept and header lines are read until the blank line that ends
            // them; only then is the reply written.
            string line = reader.ReadLine();
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            // On 200 the body is the picture; any other status gets an empty body.
            byte[] body = status == 200 ? picture : new byte[0];
            stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + " X\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
            stream.Write(body);
            // The request line is recorded only after the reply is written, so a non-empty list
            // means the answer has gone out.
            lock (requests) requests.Add(line);
        });
        IWebProxy proxy = HttpClient.DefaultProxy;
        // Through a proxy, HttpClient puts the absolute URL on the request line, which the tests
        // compare.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        try
        {
            pm.AnotherSit(4, 2, new PlayerMP { id = 2, fbId = "1234", name = "Guest" });
            // The sample image shows at once, before the download completes.
            Assert.Same(pm.sampleImage, SeatSprite(4));
            // Frames run until the server has answered and fifty frames more.
            for (int i = 0, after = 0; i < 500 && after < 50; i++, after += requests.Count)
            {
                // Sleeping between frames gives the server task and the download time to progress;
                // 500 frames cap the wait.
                EngineHost.RunFrame(0.02f);
                Thread.Sleep(10);
            }
        }
        finally
        {
            // The earlier proxy is restored and the listener stopped even when an assertion fails.
            HttpClient.DefaultProxy = proxy;
            listener.Stop();
        }
        return requests;
    }

    [Fact]
    public void AnotherPlayersFacebookPictureIsDownloadedAndScaled()
    {
        List<string> requests = SeatWithPicture(200);

        Assert.Equal("GET http://graph.facebook.com/1234/picture?type=large HTTP/1.1", Assert.Single(requests));
        Sprite sprite = SeatSprite(4);
        Assert.NotSame(pm.sampleImage, sprite);
        // The picture is scaled to 200x200; Unity texture coordinates start at the bottom left, so
        // v near 1 samples the top row and v near 0 the bottom row.
        Assert.Equal((200, 200), (sprite.texture.width, sprite.texture.height));
        Assert.Equal(Color.red, sprite.texture.GetPixelBilinear(0.5f / 200, 199.5f / 200));
        Assert.Equal(Color.white, sprite.texture.GetPixelBilinear(199.5f / 200, 0.5f / 200));
    }

    [Fact]
    public void AFailedDownloadKeepsTheSampleImage()
    {
        // A 404 still makes exactly one request, and the seat keeps the sample image.
        Assert.Single(SeatWithPicture(404));
        Assert.Same(pm.sampleImage, SeatSprite(4));
    }
}
