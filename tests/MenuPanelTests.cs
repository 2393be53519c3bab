using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test loads the example's scene, runs MenuPanel through the engine stand-in's player loop, and talks to the
// game server's stand-in, started here in the test's own process.
public class MenuPanelTests : IDisposable
{
    /// <summary>
    /// Not readonly because LogoutRefusesWithBetsOrCreditAndWarnsOnFail replaces a disposed server
    /// with a new one on the same address; Dispose then closes whichever server is current.
    /// </summary>
    GameServer server = new GameServer(DataStatic.Server);
    /// <summary>
    /// Initialized after the server, so a listener is already up before the scene's Start sends its
    /// requests, which only happens once a Wait runs frames.
    /// </summary>
    readonly MenuPanel panel = Scene.Load();

    public void Dispose() => server.Dispose();

    /// <summary>
    /// Returns whether done held at the end, so Assert.True(Wait(...)) fails when the condition is
    /// not met within the seconds (five by default); Wait(() =&gt; false, s) just lets s seconds of
    /// frames pass.
    /// </summary>
    static bool Wait(Func<bool> done, float seconds = 5) => PlayerLoop.RunUntil(done, seconds);

    // Lets Start's seat check answer before a test takes the player's port.
    static void AfterSeatCheck() => Wait(() => false, 0.5f);

    /// <summary>
    /// Fields of the latest request the server recorded on that route; Enumerable.Last throws if
    /// there is none, which fails the test.
    /// </summary>
    Dictionary<string, string> Last(string route) => server.Received.Last(r => r.route == route).fields;

    /// <summary>
    /// Null while the warning panel is hidden, so comparing it with expected text also checks that
    /// the panel was shown.
    /// </summary>
    static string Popup => PeringatanPlay.instance.PanelPeringatan.activeSelf ? PeringatanPlay.instance.TextPeringatan.text : null;

    // The deposit arrives through the polling that Start and Update run; done when its ledger line is booked.
    void Send(string value, string sender)
    {
        server.AddTransfer("pemain1", value, sender);
        // Fails if the transfer is not booked within five seconds; earlier transfers in the same
        // test are already Done, so All waits only for this one.
        Assert.True(Wait(() => server.Transfers.All(t => t.Done)));
    }

    MenuPanel Deal(string cards, Func<MenuPanel, IEnumerator> step)
    {
        // Loading a second scene resets the player loop, so the test's own panel gets no more
        // frames and only the returned panel is driven.
        var meja = Scene.Load();
        server.NextDeal = cards;
        meja.StartCoroutine(step(meja));
        // Fails the test if posisiBerapa has not reached 7 within five seconds.
        Assert.True(Wait(() => meja.posisiBerapa == 7));
        return meja;
    }

    static string[] Opened(MenuPanel meja) => new[] { meja.lSatu, meja.lDua, meja.lTiga, meja.lEmpat, meja.lLima, meja.lEnam, meja.lTujuh };

    [Fact]
    public void WelcomeMessageShowsItsNineLines()
    {
        panel.StartCoroutine(panel.ShowPesanPertama());
        // StartCoroutine ran the first step synchronously, so loading is already shown before any
        // frame.
        Assert.True(panel.loading.activeSelf);

        Assert.True(Wait(() => !panel.loading.activeSelf));
        var lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "PesanPertama.txt"));
        Assert.Equal(9, lines.Length);
        Assert.Equal(string.Join("\n", lines), panel.PesanPertamaText.text);

        // The server is down: no message comes, and the loading ends all the same.
        server.Dispose();
        panel.StartCoroutine(panel.ShowPesanPertama());
        Assert.True(Wait(() => !panel.loading.activeSelf));
    }

    [Fact]
    public void SeatCheckQuitsOnlyWhenThePortIsTaken()
    {
        // No port is taken yet, so a whole second passes without the seat check quitting.
        Assert.False(Wait(() => Application.QuitCalled, 1));

        server.TakePort("7001");
        // Reloading gives a new panel whose Start runs a new seat check, this time against the
        // taken port 7001.
        Scene.Load();
        Assert.True(Wait(() => Application.QuitCalled));
    }

    [Fact]
    public void ChatAlertOpensTheChatAndStopMakesThePollDropMessages()
    {
        panel.StartCekPesan();
        server.AddMessage("pemain1", "halo");
        Assert.True(Wait(() => panel.ChatCanvas.activeSelf));
        // The alert is also expected to end the repeated CekPesan invoke.
        Assert.False(panel.IsInvoking("CekPesan"));

        panel.ChatCanvas.SetActive(false);
        panel.StartCekPesan();
        panel.StopCekPesan();
        Assert.True(Wait(() => server.Messages["pemain1"].Count == 0));
        // A short while later the chat must still be hidden, so the dropped message raised no
        // alert.
        Wait(() => false, 0.3f);
        Assert.False(panel.ChatCanvas.activeSelf);
    }

    [Fact]
    public void DepositArrivalUpdatesTheDepositBooksItAndWarns()
    {
        Send("5000", "tidak ada");

        // 10,000 + 5,000 = 15,000, written with a thousands comma.
        Assert.Equal("15,000", panel.Deposit.text);
        Assert.Equal("<size=16>DEPOSIT DITAMBAH SEBESAR : </size>\n<size=24>5,000c</size>\n<size=16>TERIMA KASIH</size>", Popup);
        // Single works because this test's fresh server has booked only this line; credit is sent
        // as credit × lbKali, 100 × 100 = 10000, and the deposit without its comma.
        var line = server.Ledger.Single();
        Assert.Equal(("pemain1", "10000", "15000", "Deposit", "5000"), (line["user"], line["credit"], line["deposit"], line["keterangan"], line["nilai"]));
        // Scene.Load names each asset after its field, so the clip's name shows which sound was
        // played.
        Assert.Equal("SuaraPesanPeringatan", MusicManager.instance.SumberSuara.clip.name);

        // A device whose culture groups thousands with a dot: the deposit is still written with commas and read back.
        var culture = CultureInfo.CurrentCulture;
        // id-ID writes thousands with a dot; the asserts below still expect 16,000 = 15,000 +
        // 1,000 on screen and 16000 in the ledger.
        CultureInfo.CurrentCulture = new CultureInfo("id-ID");
        try { Send("1000", "tidak ada"); }
        finally { CultureInfo.CurrentCulture = culture; }
        Assert.Equal(("16,000", "16000"), (panel.Deposit.text, server.Ledger.Last()["deposit"]));
    }

    [Fact]
    public void DepositArrivalRalatTransferAndBonusCoin()
    {
        // A ralat larger than the deposit takes the credit too: 100 × 100 + 10,000 − 15,000 stays as deposit.
        Send("-15000", "tidak ada");
        Assert.Equal(("0", "5,000"), (panel.AngkaCredit.text, panel.Deposit.text));
        Assert.StartsWith("<size=16>DEPOSIT DIRALAT SEBESAR : </size>\n<size=24>-15,000c", Popup);
        Assert.Equal(("0", "Ralat Deposit"), (server.Ledger.Last()["credit"], server.Ledger.Last()["keterangan"]));
        // With no credit left, coin out, gantung and bet collect are expected disabled, while exit
        // and coin in stay enabled.
        Assert.Equal((false, true, false, true, false),
            (panel.TombolCoinOut.interactable, panel.TombolExit.interactable, panel.TombolGantung.interactable, panel.TombolCoinIn.interactable, panel.TombolBetCollect.interactable));

        Send("2000", "budi");
        Assert.Equal("7,000", panel.Deposit.text);
        // The sender is shown upper-cased in the warning but kept as sent in the ledger's
        // keterangan.
        Assert.Equal("TRANSFER DEPOSIT DARI : BUDI\nSEBESAR : 2,000c", Popup);
        Assert.Equal("Transfer Deposit Dari budi", server.Ledger.Last()["keterangan"]);

        // Credit 50 with lbKali 100 makes the booked credit 5000.
        panel.AngkaCredit.text = "50";
        // Sender BC is expected to go to the bonus coin panel instead of the warning: 7,000 + 300
        // = 7,300.
        Send("300", "BC");
        Assert.Equal("7,300", panel.Deposit.text);
        Assert.Equal("300c", PesanBonusCoin.instance.TextBonusCoin.text);
        Assert.True(PesanBonusCoin.instance.PanelBonusCoin.activeSelf);
        Assert.Equal("5000", server.Ledger.Last()["credit"]);
        // With credit back, coin out, gantung and bet collect are enabled again and exit is
        // disabled.
        Assert.Equal((true, false, true, true),
            (panel.TombolCoinOut.interactable, panel.TombolExit.interactable, panel.TombolGantung.interactable, panel.TombolBetCollect.interactable));
    }

    [Fact]
    public void LogoutWithoutCreditOrBetsLeavesTheTable()
    {
        // With no credit and every bet at the scene's 0, the test expects Logout to leave the
        // table.
        panel.AngkaCredit.text = "0";
        panel.Logout();

        Assert.True(Wait(() => Application.QuitCalled));
        var keluar = Last("Keluar");
        // The deposit is sent as 10000, without the comma the Deposit text carries.
        Assert.Equal(("pemain1", "10000", "0", "3", "7001"), (keluar["user"], keluar["deposit"], keluar["credit"], keluar["meja"], keluar["port"]));
    }

    [Fact]
    public void LogoutRefusesWithBetsOrCreditAndWarnsOnFail()
    {
        panel.BetSatu.text = "10";
        panel.Logout();
        // A bet on the table is refused first, with only a warning.
        Assert.Equal("SEBELUM DIMATIKAN\nLANJUTKAN PERMAINAN DAHULU\nTERIMA KASIH", Popup);

        panel.BetSatu.text = "0";
        panel.Logout();
        Assert.Equal("KREDIT MASIH TERSISA\nSILAHKAN 0 KAN KREDIT DAHULU\nTERIMA KASIH", Popup);
        // Neither refusal sent anything to the server.
        Assert.Empty(server.Received);

        AfterSeatCheck();
        server.TakePort("7999");
        panel.Port = "7999";
        panel.AngkaCredit.text = "0";
        // Keluar (with the credit panel) and Logout (without it) warn on "Fail" for the taken port, and again when the server is down.
        foreach (bool down in new[] { false, true })
        {
            // With the listener closed the requests fail and come back as empty text, which is
            // expected to give the same warning as Fail.
            if (down) server.Dispose();
            foreach (bool panelKredit in new[] { true, false })
            {
                panel.AngkaCredit.gameObject.SetActive(panelKredit);
                panel.Logout();
                // Each attempt must end its loading before the popup is read.
                Assert.True(Wait(() => !panel.loading.activeSelf));
                Assert.Equal("KONEKSI GAGAL\nTIDAK BISA TERKONEKSI DENGAN SERVER\nPERIKSA KONEKSI INTERNET ANDA" + (panelKredit ? "" : "\nTERIMA KASIH"), Popup);
            }
        }
        // Neither a Fail nor a failed request made the panel quit.
        Assert.False(Application.QuitCalled);

        // Logout then leaves from the player's own port.
        server = new GameServer(DataStatic.Server);
        panel.Port = "7001";
        panel.Logout();
        Assert.True(Wait(() => Application.QuitCalled));
        Assert.Equal(("7001", "10000"), (Last("Logout")["port"], Last("Logout")["deposit"]));
    }

    [Fact]
    public void GantungTurnsTheCardsDownAndLeaves()
    {
        panel.Gantung();
        // The card backs are shown at once, before the server answers.
        Assert.All(new[] { panel.KartuSatu, panel.KartuTujuh }, kartu => Assert.Same(panel.BelakangKartu, kartu.sprite));

        Assert.True(Wait(() => Application.QuitCalled));
        Assert.Equal(("pemain1", "7001"), (Last("Gantung")["user"], Last("Gantung")["port"]));
    }

    [Fact]
    public void GantungRefusesWithoutCreditAndWarnsOnFail()
    {
        panel.AngkaCredit.text = "0";
        panel.Gantung();
        Assert.Equal("GANTUNG MEJA GAGAL\nCREDIT TIDAK BOLEH 0", Popup);
        // Without credit Gantung only warns and never shows loading.
        Assert.False(panel.loading.activeSelf);

        panel.AngkaCredit.text = "100";
        AfterSeatCheck();
        server.TakePort("7999");
        panel.Port = "7999";
        panel.Gantung();
        Assert.True(Wait(() => !panel.loading.activeSelf));
        Assert.Equal("KONEKSI GAGAL\nTIDAK BISA TERKONEKSI DENGAN SERVER\nPERIKSA KONEKSI INTERNET ANDA", Popup);
        // The Fail answer for the taken port must not make the panel quit.
        Assert.False(Application.QuitCalled);
    }

    [Fact]
    public void DealOpensTheSevenCards()
    {
        var meja = Deal("S2H2D5C9S9HKDQ", m => m.step());

        // The opened cards are expected in the order the server dealt them.
        Assert.Equal(new[] { "S2", "H2", "D5", "C9", "S9", "HK", "DQ" }, Opened(meja));
        Assert.Equal("DQ", meja.KartuTujuh.sprite.name);
        Assert.True(meja.KartuTujuh.gameObject.activeSelf);
        // Once all seven are open, colok is expected disabled and the Kartu123 invoke ended.
        Assert.False(meja.TombolColok.interactable);
        Assert.False(meja.IsInvoking("Kartu123"));
        Assert.Equal(("2", "12", "9", "45", ""), (meja.Colok1, meja.TutupColok1, meja.Colok2, meja.TutupColok2, meja.bType));
    }

    [Fact]
    public void DealRedealsRepeatedCardsFindsFullHouseAndColokThroughStep2()
    {
        var redeal = Deal("SASAH2H3H4H5H6", m => m.step2());
        Assert.Equal(2, server.Deals);
        Assert.Equal(7, Opened(redeal).Distinct().Count());

        // Three twos and two nines make a full house, expected as bType 6.
        var fullHouse = Deal("S2H2D2C9S9HKDQ", m => m.step());
        Assert.Equal(("6", "2", "12", "9", "45", ""), (fullHouse.bType, fullHouse.Colok1, fullHouse.TutupColok1, fullHouse.Colok2, fullHouse.TutupColok2, fullHouse.Colok3));

        var colok = Deal("S2H3D4C6S5HKD5", m => m.step2());
        Assert.Equal(("5", "57", ""), (colok.Colok1, colok.TutupColok1, colok.Colok2));
        Assert.Equal("D5", colok.lTujuh);
    }

    [Fact]
    public void BigSmallExitReturnsTheHalvedWinAndSendsTheCreditChange()
    {
        // A full house (type 6) with its value 1400 and one bet of 10.
        panel.bType = "6";
        panel.NilaiFullHouse.text = "1400";
        panel.BetSatu.text = "10";
        panel.TombolBigSmall_Exit();
        // Exit is expected to disable all four big-small buttons at once, before any frame.
        Assert.False(panel.TombolBigSmallBig.interactable || panel.TombolBigSmallSmall.interactable || panel.TombolBigSmallCollect.interactable || panel.TombolBigSmallExit.interactable);

        Assert.True(Wait(() => server.Received.Any(r => r.route == "AkhirBigSmall")));
        var sets = new Dictionary<string, (string[] kartu, string background)>
        {
            ["1"] = (panel.KartuDraw, "BackgroundDraw"), ["2"] = (panel.KartuSmall, "BackgroundSmall"), ["3"] = (panel.KartuBig, "BackgroundBig"),
        };
        // KartuAcakBigSmallDraw is picked by the client; the test maps each of 1, 2 and 3 to its
        // card set and background, so any of the three passes.
        var (kartu, background) = sets[panel.KartuAcakBigSmallDraw];
        Assert.Contains(panel.KartuHasilBigSmall.sprite.name, kartu);
        Assert.Equal(background, panel.BackgroundHasilBigSmall.sprite.name);
        Assert.True(panel.BackgroundHasilBigSmall.gameObject.activeSelf);
        // Whatever the pick, exiting shows TIE.
        Assert.Equal("TIE", panel.HasilBigSmall.text);
        Assert.Equal("3", Last("AkhirBigSmall")["meja"]);

        // The halved win is 1400 / 2 = 700; added to the credit of 100, it gives 800.
        Assert.True(Wait(() => panel.lbCreditAwal == "800"));
        Assert.Equal(("800", "0", "0", "10000"), (panel.AngkaCredit.text, panel.NilaiFullHouse.text, panel.BetSatu.text, panel.lbDepositAwal));
        Assert.False(panel.BackgroundHasilBigSmall.gameObject.activeSelf || panel.TombolBigSmallExit.gameObject.activeSelf || panel.KartuSatu.gameObject.activeSelf);
        Assert.True(panel.TombolDeal.gameObject.activeSelf && panel.TombolCoinOut.interactable);
        var kirim = Last("KirimData");
        // KirimData carries values times lbKali: the win 700 × 100 = 70000 and the bet 10 × 100 =
        // 1000.
        Assert.Equal(("pemain1", "3", "70000", "1000"), (kirim["user"], kirim["meja"], kirim["credit"], kirim["bet"]));
    }

    [Fact]
    public void ExitQuits()
    {
        panel.Exit();
        // Quit is expected synchronously, with no frames run.
        Assert.True(Application.QuitCalled);
    }
}
