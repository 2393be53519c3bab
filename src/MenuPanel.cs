/*
 * Runs the main panel of a seven-card table game and talks to a server through encrypted form
 * posts. Start checks the port, and Update keeps a single deposit poll running whenever
 * CekKirimanDeposit is set. Each arriving deposit updates the Credit and Deposit labels, is booked
 * through Pembukuan, and re-arms the poll once the server answers Success. Logout, Gantung and the
 * exit requests check credit and pending bets first, then quit on a Success reply. A deal fetched
 * by step flows through AcakKartu and the scanners, which fill the Colok fields and bType before
 * Kartu123 reveals the cards one by one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public partial class MenuPanel : MonoBehaviour {

    /// <summary>
    /// Several of these labels hold numbers that are parsed with int.Parse elsewhere. AngkaCredit
    /// must hold plain digits, and Deposit may hold commas, which are stripped before parsing.
    /// </summary>
    public Text PesanPertamaText, Username, AngkaCredit, Deposit, Room, Meja, HasilBigSmall;
    public Text BetSatu, BetDua, BetTiga, BetEmpat;
    public Text NilaiRoyalFlush, NilaiAKingOf5, NilaiStraightFlush, NilaiAKingOf4, NilaiFullHouse, NilaiFlush, NilaiStraight, NilaiAKingOf3, NilaiPair2, NilaiAcePair;
    public Text NilaiBonusRoyalFlush, NilaiBonus5ofAKing, NilaiBonusStraightFlush, NilaiBonus4ofAKing;
    public Text FullHouse, Flush, Straight, AKingOf3, Pair2, AcePair;

    public Button TombolCoinIn, TombolCoinOut, TombolExit, TombolGantung, TombolBetCollect, TombolColok, TombolBank, TombolChat, TombolDeal;
    public Button TombolBigSmall, TombolBigSmallBig, TombolBigSmallSmall, TombolBigSmallCollect, TombolBigSmallExit;

    public GameObject loading, ChatCanvas;

    public Image KartuSatu, KartuDua, KartuTiga, KartuEmpat, KartuLima, KartuEnam, KartuTujuh;
    public Image KartuHasilBigSmall, BackgroundHasilBigSmall;

    // Sprite kartu bernama kodenya (S2 ... CA); Background: [0] Big, [1] Small, [2] Draw
    public Sprite[] KartuSprites, BackgroundHasilBigSmallSprites;
    public Sprite BelakangKartu;

    /// <summary>
    /// lbKali is parsed as the multiplier that turns credit into deposit units. Port is sent with
    /// the port check and with every exit request. HapusPesan is the Y/N flag carried by each
    /// message poll.
    /// </summary>
    public string Port, HapusPesan, lbKali, lbCreditAwal, lbDepositAwal, lbABonus, kurang;
    public string bMouse, bKlik, bPlay, bType, eData;
    public string bSatu, bDua, bTiga, bEmpat, bLima, bEnam, bTujuh;
    public string lSatu, lDua, lTiga, lEmpat, lLima, lEnam, lTujuh;
    public string Colok1, Colok2, Colok3, TutupColok1, TutupColok2, TutupColok3;
    public string KartuAcak, KartuAcakBigSmallDraw;
    public string[] ptgKartu, KartuBigSmallDraw, KartuDrawSmallBig;

    /// <summary>
    /// Every code is two characters, and the second one is the rank that KartuSmall, KartuDraw and
    /// KartuBig group by. For example, all four cards with rank 7 sit in KartuDraw.
    /// </summary>
    public string[] KartuSemua = { "S2", "S3", "S4", "S5", "S6", "S7", "S8", "S9", "ST", "SJ", "SQ", "SK", "SA", "H2", "H3", "H4", "H5", "H6", "H7", "H8", "H9", "HT", "HJ", "HQ", "HK", "HA", "D2", "D3", "D4", "D5", "D6", "D7", "D8", "D9", "DT", "DJ", "DQ", "DK", "DA", "C2", "C3", "C4", "C5", "C6", "C7", "C8", "C9", "CT", "CJ", "CQ", "CK", "CA" };
    public string[] KartuSmall = { "S2", "S3", "S4", "S5", "S6", "H2", "H3", "H4", "H5", "H6", "D2", "D3", "D4", "D5", "D6", "C2", "C3", "C4", "C5", "C6" };
    public string[] KartuDraw = { "S7", "H7", "D7", "C7" };
    public string[] KartuBig = { "S8", "S9", "ST", "SJ", "SQ", "SK", "SA", "H8", "H9", "HT", "HJ", "HQ", "HK", "HA", "D8", "D9", "DT", "DJ", "DQ", "DK", "DA", "C8", "C9", "CT", "CJ", "CQ", "CK", "CA" };

    public int Kali, NilaiCredit, KirimanDeposit, NilaiDeposit, Hitung, PlayRoom, kredit, hasil;
    public int bet01, bet02, bet03, bet04, posisiBerapa, AcakKartuBigSmall, Acak;
    /// <summary>
    /// Update starts a deposit check whenever this is true and clears it in the same frame. So it
    /// re-arms polling, and no other code needs to call the coroutine.
    /// </summary>
    public bool CekKirimanDeposit;
    /// <summary>
    /// The interval, in seconds, at which Kartu123 is invoked to turn over the next card.
    /// </summary>
    public float KecepatanBukaanKartu;
    public System.Random random = new System.Random();

    void Start()
    {
        // The port check runs once at startup, and a reply of "0" quits the application.
        StartCoroutine(CekPortCoroutine());

        // Arms the first deposit check, which the first Update call will start.
        CekKirimanDeposit = true;
    }

    void Update()
    {
        // The flag is cleared before the coroutine starts, so at most one deposit request from
        // this loop is outstanding. It is set again only by a "nothing arrived" reply or by a
        // successful bookkeeping post.
        if (CekKirimanDeposit)
        {
            CekKirimanDeposit = false;

            StartCoroutine(CekDepositCoroutine());
        }
    }

    /// <summary>
    /// Shows the loading overlay, fetches the first message, decrypts it and splits it on '&gt;'.
    /// It then shows the first nine fields on separate lines.
    /// </summary>
    public IEnumerator ShowPesanPertama()
    {
        loading.SetActive(true);
        WWW www = new WWW(DataStatic.PesanPertama);
        yield return www;

        string[] pesan = AESEncrypt.Decrypt(www.text).Split('>');
        // If there are fewer than nine fields, the overlay is hidden and the old text is kept. Any
        // fields after the ninth are ignored.
        if (pesan.Length < 9) { loading.SetActive(false); yield break; }

        PesanPertamaText.text = pesan[0];
        PesanPertamaText.text = PesanPertamaText.text + "\n" + pesan[1];
        PesanPertamaText.text = PesanPertamaText.text + "\n" + pesan[2];
        PesanPertamaText.text = PesanPertamaText.text + "\n" + pesan[3];
        PesanPertamaText.text = PesanPertamaText.text + "\n" + pesan[4];
        PesanPertamaText.text = PesanPertamaText.text + "\n" + pesan[5];
        PesanPertamaText.text = PesanPertamaText.text + "\n" + pesan[6];
        PesanPertamaText.text = PesanPertamaText.text + "\n" + pesan[7];
        PesanPertamaText.text = PesanPertamaText.text + "\n" + pesan[8];

        // Waits one frame before hiding the overlay.
        yield return null;

        loading.SetActive(false);
    }

    IEnumerator CekPortCoroutine()
    {
        WWWForm form = new WWWForm();
        // The port is encrypted before it is posted, and any reply other than exactly "0" lets the
        // game continue.
        form.AddField("port", AESEncrypt.Encrypt(Port));

        WWW www = new WWW(DataStatic.CekPort, form);
        yield return www;

        if (www.text == "0") { Exit(); }

        yield return null;
    }

    /// <summary>
    /// Polls the server for messages, first after one second and then every three seconds, with
    /// HapusPesan set to "N".
    /// </summary>
    public void StartCekPesan() { HapusPesan = "N"; InvokeRepeating("CekPesan", 1.0f, 3.0f); }
    /// <summary>
    /// Only changes the flag that the next polls send. The repeating CekPesan invoke keeps running
    /// until a reply of "1" cancels it.
    /// </summary>
    public void StopCekPesan() { HapusPesan = "Y"; }

    void CekPesan()
    {
        StartCoroutine(CekPesanCoroutine());
    }

    IEnumerator CekPesanCoroutine()
    {
        WWWForm form = new WWWForm();
        form.AddField("user", AESEncrypt.Encrypt(Username.text));
        form.AddField("onoff", AESEncrypt.Encrypt(HapusPesan));

        WWW www = new WWW(DataStatic.CekPesan, form);
        yield return www;

        // A reply of "1" stops the polling, stops the card flash and opens the chat canvas.
        // Polling starts again only through StartCekPesan.
        if (www.text == "1")
        {
            CancelInvoke("CekPesan");
            KartuFlashStop();
            ChatCanvas.SetActive(true);
        }

        yield return null;
    }

    IEnumerator CekDepositCoroutine()
    {
        WWWForm form = new WWWForm();
        form.AddField("user", AESEncrypt.Encrypt(Username.text));

        WWW www = new WWW(DataStatic.CekDeposit, form);
        yield return www;

        // The decrypted reply is expected to look like KIRIMAN>amount>sender. The amount is a
        // signed integer, and the sender is "tidak ada", "BC" or a name.
        string[] cek = AESEncrypt.Decrypt(www.text).Split('>');

        // Only this exact reply re-arms polling right away. A reply that matches neither branch
        // leaves the flag false, so Update starts no further checks.
        if (AESEncrypt.Decrypt(www.text) == "BELUMADAKIRIMAN") { CekKirimanDeposit = true; }
        else if (cek[0] == "KIRIMAN")
        {
            // The labels are read back before the new totals are worked out, so they must hold
            // valid integers.
            Kali = int.Parse(lbKali);

            NilaiCredit = int.Parse(AngkaCredit.text);
            
            KirimanDeposit = int.Parse(cek[1]);
            
            NilaiDeposit = int.Parse(Deposit.text.Replace(",", ""));

            // Hitung is the player's whole balance after the transfer. For example, with Kali 10,
            // credit 5, deposit 1,000 and a transfer of -1,030, Hitung is 50 + 1000 - 1030 = 20.
            Hitung = (NilaiCredit * Kali) + NilaiDeposit + KirimanDeposit;
            
            // A balance of zero or less clears both labels.
            if (Hitung > 0)
            {
                // A negative amount is taken from the deposit first. Credit is used up only when
                // the deposit cannot cover it.
                if (KirimanDeposit < 0)
                {
                    // For example, a deposit of 1,000 and a transfer of -300 gives 700.
                    if (NilaiDeposit > Math.Abs(KirimanDeposit))
                    {
                        Deposit.text = string.Format(CultureInfo.InvariantCulture, "{0:#,#}", NilaiDeposit + KirimanDeposit);
                    }
                    else if (NilaiDeposit == Math.Abs(KirimanDeposit))
                    {
                        // "#,#" formats zero as an empty string, so an exact cancel writes "0"
                        // directly.
                        Deposit.text = "0";
                    }
                    else
                    {
                        // The deposit is too small, so credit is zeroed and the whole remaining
                        // balance goes to the deposit. In the example above, the deposit becomes
                        // 20.
                        AngkaCredit.text = "0";
                        Deposit.text = string.Format(CultureInfo.InvariantCulture, "{0:#,#}", Hitung);
                    }
                }
                else
                {
                    // A positive amount is simply added to the deposit, and credit is left
                    // unchanged.
                    Deposit.text = string.Format(CultureInfo.InvariantCulture, "{0:#,#}", NilaiDeposit + KirimanDeposit);
                }
            }
            else
            {
                Deposit.text = "0";
                AngkaCredit.text = "0";
            }

            // Runs after the labels are updated, so the bookkeeping post carries the new deposit
            // and credit.
            Pembukuan(cek[1], cek[2]);

            // Stops the card flash before any popup is shown.
            KartuFlashStop();

            // With no sender, the sign of the amount chooses between the "added" popup and the
            // "corrected" popup.
            if (cek[2] == "tidak ada")
            {
                if (int.Parse(cek[1]) > 0) { PeringatanPlay.instance.PopupText("<size=16>DEPOSIT DITAMBAH SEBESAR : </size>\n<size=24>" + string.Format("{0:#,#}", int.Parse(cek[1])) + "c</size>\n<size=16>TERIMA KASIH</size>"); }
                else { PeringatanPlay.instance.PopupText("<size=16>DEPOSIT DIRALAT SEBESAR : </size>\n<size=24>" + string.Format("{0:#,#}", int.Parse(cek[1])) + "c</size>\n<size=16>TERIMA KASIH</size>"); }
            }
            else if (cek[2] == "BC")
            {
                // "BC" replies use the separate bonus-coin popup.
                PesanBonusCoin.instance.PopupText(string.Format("{0:#,#}", int.Parse(cek[1])) + "c");
            }
            else
            {
                // Any other sender value is shown in upper case as the source of a transfer.
                PeringatanPlay.instance.PopupText("TRANSFER DEPOSIT DARI : " + cek[2].ToUpper() + "\nSEBESAR : " + string.Format("{0:#,#}", int.Parse(cek[1])) + "c");
            }

            MusicManager.instance.SoundPesanPeringatan();

            // Button states are refreshed only while the credit label is shown.
            if (AngkaCredit.gameObject.active)
            {
                // Zero credit allows only Exit. Any credit enables Coin Out and Gantung and
                // disables Exit.
                if (AngkaCredit.text == "0")
                {
                    TombolCoinOut.interactable = false;
                    TombolExit.interactable = true;
                    TombolGantung.interactable = false;
                }
                else
                {
                    TombolCoinOut.interactable = true;
                    TombolGantung.interactable = true;
                    TombolExit.interactable = false;
                }

                // Coin In needs a non-zero deposit, and the check relies on the exact "0" written
                // above.
                if (Deposit.text == "0") { TombolCoinIn.interactable = false; }
                else { TombolCoinIn.interactable = true; }

                OnOffTombolBetCollect();
            }
        }

        yield return null;
    }

    /// <summary>
    /// Enables Bet Collect only when the credit covers the minimum stake for the room.
    /// </summary>
    void OnOffTombolBetCollect()
    {
        // "1000c" needs 10 credits and "2000c" needs 20. Any other room label needs 50.
        if (Room.text == "1000c") { PlayRoom = 10; }
        else if (Room.text == "2000c") { PlayRoom = 20; }
        else { PlayRoom = 50; }

        NilaiCredit = int.Parse(AngkaCredit.text);

        // For example, in room "2000c" a credit of 15 disables the button, while a credit of 20
        // enables it.
        if (NilaiCredit < PlayRoom) { TombolBetCollect.interactable = false; }
        else { TombolBetCollect.interactable = true; }
    }

    /// <summary>
    /// Books a deposit event on the server. The credit value sent is the credit in deposit units,
    /// or 0 while the credit label is hidden.
    /// </summary>
    void Pembukuan(string kiriman, string pengirim)
    {
        if (AngkaCredit.gameObject.active)
        {
            Kali = int.Parse(lbKali);

            kredit = int.Parse(AngkaCredit.text);
            hasil = kredit * Kali;

            StartCoroutine(PembukuanCoroutine(hasil, kiriman, pengirim));
        }
        else
        {
            StartCoroutine(PembukuanCoroutine(0, kiriman, pengirim));
        }
    }

    /// <summary>
    /// Builds a description from the sender and the sign of the amount, then posts it with the
    /// current deposit and credit.
    /// </summary>
    IEnumerator PembukuanCoroutine(int credit, string kiriman, string pengirim)
    {
        string Keterangan = "";

        // The rule is the same as in the popup choice: no sender and a positive amount is a
        // deposit, and a zero or negative amount is a correction.
        if (pengirim == "tidak ada")
        {
            if (int.Parse(kiriman) > 0) { Keterangan = "Deposit"; }
            else { Keterangan = "Ralat Deposit"; }
        }
        else { Keterangan = "Transfer Deposit Dari " + pengirim; }

        WWWForm form = new WWWForm();
        form.AddField("user", AESEncrypt.Encrypt(Username.text));
        form.AddField("credit", AESEncrypt.Encrypt(credit.ToString()));
        // Commas are stripped so that the deposit is posted as plain digits.
        form.AddField("deposit", AESEncrypt.Encrypt(Deposit.text.Replace(",", "")));
        form.AddField("keterangan", AESEncrypt.Encrypt(Keterangan));
        form.AddField("nilai", AESEncrypt.Encrypt(kiriman));

        WWW www = new WWW(DataStatic.Pembukuan, form);
        yield return www;

        // Only an exact "Success" re-arms deposit polling. Any other reply leaves it stopped.
        if (www.text == "Success") { CekKirimanDeposit = true; }

        yield return null;
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void Logout()
    {
        // Does nothing while TimerNilai is repeating, or when bMouse is "5" and bKlik is "1" at
        // the same time.
        if (!IsInvoking("TimerNilai"))
        {
            if (bMouse != "5" || bKlik != "1")
            {
                // With the credit label shown, exit is allowed only with no credit and no bets
                // pending. With it hidden, a plain logout is sent.
                if (AngkaCredit.gameObject.active)
                {
                    // NilaiBet runs before bet01 through bet04 are read.
                    NilaiBet();

                    kredit = int.Parse(AngkaCredit.text);

                    Kali = int.Parse(lbKali);
                    hasil = kredit * Kali;

                    // Credit is zero here, so the credit value posted is always 0.
                    if (kredit == 0 && bet01 == 0 && bet02 == 0 && bet03 == 0 && bet04 == 0)
                    {
                        loading.SetActive(true);

                        StartCoroutine(KeluarCoroutine(hasil));
                    }
                    else if (bet01 != 0 || bet02 != 0 || bet03 != 0 || bet04 != 0)
                    {
                        // This branch covers any pending bet, whether or not credit is left.
                        KartuFlashStop();

                        PeringatanPlay.instance.PopupText("SEBELUM DIMATIKAN\nLANJUTKAN PERMAINAN DAHULU\nTERIMA KASIH");
                    }
                    else
                    {
                        // This branch means credit is left but no bet is pending.
                        KartuFlashStop();

                        PeringatanPlay.instance.PopupText("KREDIT MASIH TERSISA\nSILAHKAN 0 KAN KREDIT DAHULU\nTERIMA KASIH");
                    }
                }
                else
                {
                    loading.SetActive(true);

                    StartCoroutine(LogoutCoroutine());
                }
            }
        }
    }

    /// <summary>
    /// Posts the final state of the table. A reply of "Success" quits, and any other reply hides
    /// the overlay and shows a connection warning.
    /// </summary>
    IEnumerator KeluarCoroutine(int credit)
    {
        WWWForm form = new WWWForm();
        form.AddField("user", AESEncrypt.Encrypt(Username.text));
        form.AddField("deposit", AESEncrypt.Encrypt(Deposit.text.Replace(",", "")));
        form.AddField("credit", AESEncrypt.Encrypt(credit.ToString()));
        // The table number is parsed and turned back into a string, so "07" is sent as "7". A
        // label that is not an integer throws here.
        form.AddField("meja", AESEncrypt.Encrypt(Convert.ToString(int.Parse(Meja.text))));
        form.AddField("port", AESEncrypt.Encrypt(Port));

        WWW www = new WWW(DataStatic.Keluar, form);
        yield return www;

        if (www.text == "Success") { Exit(); }
        else
        {
            KartuFlashStop();
            loading.SetActive(false);

            PeringatanPlay.instance.PopupText("KONEKSI GAGAL\nTIDAK BISA TERKONEKSI DENGAN SERVER\nPERIKSA KONEKSI INTERNET ANDA");
        }

        yield return null;
    }

    /// <summary>
    /// Posts the logout with the deposit but no credit or table number. Its replies are handled the
    /// same way as in KeluarCoroutine.
    /// </summary>
    IEnumerator LogoutCoroutine()
    {
        WWWForm form = new WWWForm();
        form.AddField("user", AESEncrypt.Encrypt(Username.text));
        form.AddField("deposit", AESEncrypt.Encrypt(Deposit.text.Replace(",", "")));
        form.AddField("port", AESEncrypt.Encrypt(Port));

        WWW www = new WWW(DataStatic.Logout, form);
        yield return www;

        if (www.text == "Success") { Exit(); }
        else
        {
            KartuFlashStop();
            loading.SetActive(false);

            PeringatanPlay.instance.PopupText("KONEKSI GAGAL\nTIDAK BISA TERKONEKSI DENGAN SERVER\nPERIKSA KONEKSI INTERNET ANDA\nTERIMA KASIH");
        }

        yield return null;
    }

    /// <summary>
    /// Applies the same TimerNilai and bMouse/bKlik guards as Logout.
    /// </summary>
    public void Gantung()
    {
        if (!IsInvoking("TimerNilai"))
        {
            if (bMouse != "5" || bKlik != "1")
            {
                NilaiBet();

                // Refused only when the credit is "0" and every bet is zero. Any credit or pending
                // bet lets the request go ahead.
                if (AngkaCredit.text == "0" && bet01 == 0 && bet02 == 0 && bet03 == 0 && bet04 == 0)
                {
                    KartuFlashStop();

                    PeringatanPlay.instance.PopupText("GANTUNG MEJA GAGAL\nCREDIT TIDAK BOLEH 0");
                }
                else
                {
                    loading.SetActive(true);
                    // Turns all seven card images to the back sprite before the request is sent.
                    masukKartu();

                    StartCoroutine(GantungCoroutine());
                }
            }
        }
    }

    /// <summary>
    /// Posts the user and port, quits on "Success", and otherwise restores the UI with a warning.
    /// </summary>
    IEnumerator GantungCoroutine()
    {
        WWWForm form = new WWWForm();
        form.AddField("user", AESEncrypt.Encrypt(Username.text));
        form.AddField("port", AESEncrypt.Encrypt(Port));

        WWW www = new WWW(DataStatic.Gantung, form);
        yield return www;

        if (www.text == "Success") { Exit(); }
        else
        {
            KartuFlashStop();
            loading.SetActive(false);

            PeringatanPlay.instance.PopupText("KONEKSI GAGAL\nTIDAK BISA TERKONEKSI DENGAN SERVER\nPERIKSA KONEKSI INTERNET ANDA");
        }

        yield return null;
    }

    /// <summary>
    /// Subtracts the integer in bPlay from the credit label and writes the result back as plain
    /// digits without separators.
    /// </summary>
    void Kurang()
    {
        int mn = int.Parse(bPlay);

        kredit = int.Parse(AngkaCredit.text);
        AngkaCredit.text = Convert.ToString(kredit - mn);
    }

    /// <summary>
    /// Halves the payout label picked by bType using integer division. Any other bType value leaves
    /// every label unchanged.
    /// </summary>
    void PointAsal()
    {
        // Jika Full House
        if (bType == "6")
        {
            int full = int.Parse(NilaiFullHouse.text);
            // Integer division rounds down, so 75 becomes 37.
            full = full / 2;

            NilaiFullHouse.text = full.ToString();
        }
        // Jika Flush
        else if (bType == "5")
        {
            int flush = int.Parse(NilaiFlush.text);
            flush = flush / 2;

            NilaiFlush.text = flush.ToString();
        }
        // Jika Straight
        else if (bType == "4")
        {
            int straight = int.Parse(NilaiStraight.text);
            straight = straight / 2;

            NilaiStraight.text = straight.ToString();
        }
        // Jika A King Of 3
        else if (bType == "3")
        {
            int aking3 = int.Parse(NilaiAKingOf3.text);
            aking3 = aking3 / 2;

            NilaiAKingOf3.text = aking3.ToString();
        }
        // Jika Pair 2
        else if (bType == "2")
        {
            int pair2 = int.Parse(NilaiPair2.text);
            pair2 = pair2 / 2;

            NilaiPair2.text = pair2.ToString();
        }
        // Jika Ace Pair
        else if (bType == "1")
        {
            int acepair = int.Parse(NilaiAcePair.text);
            acepair = acepair / 2;

            NilaiAcePair.text = acepair.ToString();
        }
    }

    /// <summary>
    /// Fetches a deal, stores the decrypted text in eData, waits one frame and hands it to
    /// AcakKartu.
    /// </summary>
    public IEnumerator step()
    {
        WWW www = new WWW(DataStatic.Step);
        yield return www;

        eData = AESEncrypt.Decrypt(www.text);

        yield return null;

        AcakKartu();
    }

    void AcakKartu()
    {
        // The seven card codes are read at fixed offsets 0, 2 and so on up to 12, so eData must be
        // at least 14 characters long.
        bSatu = eData.Substring(0, 2);
        bDua = eData.Substring(2, 2);
        bTiga = eData.Substring(4, 2);
        bEmpat = eData.Substring(6, 2);
        bLima = eData.Substring(8, 2);
        bEnam = eData.Substring(10, 2);
        bTujuh = eData.Substring(12, 2);

        // The number of space-separated pieces decides the next step. Exactly four pieces run the
        // duplicate and pair scan, and any other count goes straight to the full house scan.
        ptgKartu = eData.Split(' ');

        // RESET COLOK
        Colok1 = "";
        // The pair slots are cleared on every deal, because the scan fills the first empty slot.
        Colok2 = "";
        Colok3 = "";

        TutupColok1 = "";
        TutupColok2 = "";
        TutupColok3 = "";

        if (ptgKartu.Length == 4) { scanKembarAcakKartu(); }
        else { scanFullHouse3(); }
    }

    /// <summary>
    /// If any two of the seven codes are equal, the method requests a new deal and returns, which
    /// repeats until all seven are distinct. It then pairs cards of equal rank.
    /// </summary>
    void scanKembarAcakKartu()
    {
        // KARTU SAMA
        if (bSatu == bDua) { StartCoroutine(step()); return; }
        else if (bSatu == bTiga) { StartCoroutine(step()); return; }
        else if (bSatu == bEmpat) { StartCoroutine(step()); return; }
        else if (bSatu == bLima) { StartCoroutine(step()); return; }
        else if (bSatu == bEnam) { StartCoroutine(step()); return; }
        else if (bSatu == bTujuh) { StartCoroutine(step()); return; }
        else if (bDua == bTiga) { StartCoroutine(step()); return; }
        else if (bDua == bEmpat) { StartCoroutine(step()); return; }
        else if (bDua == bLima) { StartCoroutine(step()); return; }
        else if (bDua == bEnam) { StartCoroutine(step()); return; }
        else if (bDua == bTujuh) { StartCoroutine(step()); return; }
        else if (bTiga == bEmpat) { StartCoroutine(step()); return; }
        else if (bTiga == bLima) { StartCoroutine(step()); return; }
        else if (bTiga == bEnam) { StartCoroutine(step()); return; }
        else if (bTiga == bTujuh) { StartCoroutine(step()); return; }
        else if (bEmpat == bLima) { StartCoroutine(step()); return; }
        else if (bEmpat == bEnam) { StartCoroutine(step()); return; }
        else if (bEmpat == bTujuh) { StartCoroutine(step()); return; }
        else if (bLima == bEnam) { StartCoroutine(step()); return; }
        else if (bLima == bTujuh) { StartCoroutine(step()); return; }
        else if (bEnam == bTujuh) { StartCoroutine(step()); return; }

        // Each flag marks a position that is already paired, so a card joins at most one pair.
        bool pakai1 = false;
        bool pakai2 = false;
        bool pakai3 = false;
        bool pakai4 = false;
        bool pakai5 = false;
        bool pakai6 = false;
        bool pakai7 = false;

        // KARTU 1
        if (bSatu.Substring(1, 1) == bDua.Substring(1, 1) && !pakai1 && !pakai2)
        {
            // The first empty Colok slot gets the rank, and the first empty TutupColok slot gets
            // the two positions, so "12" means cards 1 and 2. Only three pairs can be recorded.
            if (Colok1 == "") { Colok1 = bSatu.Substring(1, 1); }
            else if (Colok2 == "") { Colok2 = bSatu.Substring(1, 1); }
            else if (Colok3 == "") { Colok3 = bSatu.Substring(1, 1); }

            if (TutupColok1 == "") { TutupColok1 = "12"; }
            else if (TutupColok2 == "") { TutupColok2 = "12"; }
            else if (TutupColok3 == "") { TutupColok3 = "12"; }

            // Once card 1 is paired, the remaining card-1 checks are skipped. So three cards of
            // one rank at positions 1, 2 and 3 record only "12".
            pakai1 = true;
            pakai2 = true;
        }

        if (bSatu.Substring(1, 1) == bTiga.Substring(1, 1) && !pakai1 && !pakai3)
        {
            if (Colok1 == "") { Colok1 = bSatu.Substring(1, 1); }
            else if (Colok2 == "") { Colok2 = bSatu.Substring(1, 1); }
            else if (Colok3 == "") { Colok3 = bSatu.Substring(1, 1); }

            if (TutupColok1 == "") { TutupColok1 = "13"; }
            else if (TutupColok2 == "") { TutupColok2 = "13"; }
            else if (TutupColok3 == "") { TutupColok3 = "13"; }

            pakai1 = true;
            pakai3 = true;
        }

        if (bSatu.Substring(1, 1) == bEmpat.Substring(1, 1) && !pakai1 && !pakai4)
        {
            if (Colok1 == "") { Colok1 = bSatu.Substring(1, 1); }
            else if (Colok2 == "") { Colok2 = bSatu.Substring(1, 1); }
            else if (Colok3 == "") { Colok3 = bSatu.Substring(1, 1); }

            if (TutupColok1 == "") { TutupColok1 = "14"; }
            else if (TutupColok2 == "") { TutupColok2 = "14"; }
            else if (TutupColok3 == "") { TutupColok3 = "14"; }

            pakai1 = true;
            pakai4 = true;
        }

        if (bSatu.Substring(1, 1) == bLima.Substring(1, 1) && !pakai1 && !pakai5)
        {
            if (Colok1 == "") { Colok1 = bSatu.Substring(1, 1); }
            else if (Colok2 == "") { Colok2 = bSatu.Substring(1, 1); }
            else if (Colok3 == "") { Colok3 = bSatu.Substring(1, 1); }

            if (TutupColok1 == "") { TutupColok1 = "15"; }
            else if (TutupColok2 == "") { TutupColok2 = "15"; }
            else if (TutupColok3 == "") { TutupColok3 = "15"; }

            pakai1 = true;
            pakai5 = true;
        }

        if (bSatu.Substring(1, 1) == bEnam.Substring(1, 1) && !pakai1 && !pakai6)
        {
            if (Colok1 == "") { Colok1 = bSatu.Substring(1, 1); }
            else if (Colok2 == "") { Colok2 = bSatu.Substring(1, 1); }
            else if (Colok3 == "") { Colok3 = bSatu.Substring(1, 1); }

            if (TutupColok1 == "") { TutupColok1 = "16"; }
            else if (TutupColok2 == "") { TutupColok2 = "16"; }
            else if (TutupColok3 == "") { TutupColok3 = "16"; }

            pakai1 = true;
            pakai6 = true;
        }

        if (bSatu.Substring(1, 1) == bTujuh.Substring(1, 1) && !pakai1 && !pakai7)
        {
            if (Colok1 == "") { Colok1 = bSatu.Substring(1, 1); }
            else if (Colok2 == "") { Colok2 = bSatu.Substring(1, 1); }
            else if (Colok3 == "") { Colok3 = bSatu.Substring(1, 1); }

            if (TutupColok1 == "") { TutupColok1 = "17"; }
            else if (TutupColok2 == "") { TutupColok2 = "17"; }
            else if (TutupColok3 == "") { TutupColok3 = "17"; }

            pakai1 = true;
            pakai7 = true;
        }

        // KARTU 2
        if (bDua.Substring(1, 1) == bTiga.Substring(1, 1) && !pakai2 && !pakai3)
        {
            // Pairs are tried in a fixed order: card 1 with cards 2 to 7, then card 2 with cards 3
            // to 7, and so on. For example, ranks 5 5 9 9 K K 2 give 5/"12", 9/"34" and K/"56".
            if (Colok1 == "") { Colok1 = bDua.Substring(1, 1); }
            else if (Colok2 == "") { Colok2 = bDua.Substring(1, 1); }
            else if (Colok3 == "") { Colok3 = bDua.Substring(1, 1); }

            if (TutupColok1 == "") { TutupColok1 = "23"; }
            else if (TutupColok2 == "") { TutupColok2 = "23"; }
            else if (TutupColok3 == "") { TutupColok3 = "23"; }

            pakai2 = true;
            pakai3 = true;
        }

        if (bDua.Substring(1, 1) == bEmpat.Substring(1, 1) && !pakai2 && !pakai4)
        {
            if (Colok1 == "") { Colok1 = bDua.Substring(1, 1); }
            else if (Colok2 == "") { Colok2 = bDua.Substring(1, 1); }
            else if (Colok3 == "") { Colok3 = bDua.Substring(1, 1); }

            if (TutupColok1 == "") { TutupColok1 = "24"; }
            else if (TutupColok2 == "") { TutupColok2 = "24"; }
            else if (TutupColok3 == "") { TutupColok3 = "24"; }

            pakai2 = true;
            pakai4 = true;
        }

        if (bDua.Substring(1, 1) == bLima.Substring(1, 1) && !pakai2 && !pakai5)
        {
            if (Colok1 == "") { Colok1 = bDua.Substring(1, 1); }
            else if (Colok2 == "") { Colok2 = bDua.Substring(1, 1); }
            else if (Colok3 == "") { Colok3 = bDua.Substring(1, 1); }

            if (TutupColok1 == "") { TutupColok1 = "25"; }
            else if (TutupColok2 == "") { TutupColok2 = "25"; }
            else if (TutupColok3 == "") { TutupColok3 = "25"; }

            pakai2 = true;
            pakai5 = true;
        }

        if (bDua.Substring(1, 1) == bEnam.Substring(1, 1) && !pakai2 && !pakai6)
        {
            if (Colok1 == "") { Colok1 = bDua.Substring(1, 1); }
            else if (Colok2 == "") { Colok2 = bDua.Substring(1, 1); }
            else if (Colok3 == "") { Colok3 = bDua.Substring(1, 1); }

            if (TutupColok1 == "") { TutupColok1 = "26"; }
            else if (TutupColok2 == "") { TutupColok2 = "26"; }
            else if (TutupColok3 == "") { TutupColok3 = "26"; }

            pakai2 = true;
            pakai6 = true;
        }

        if (bDua.Substring(1, 1) == bTujuh.Substring(1, 1) && !pakai2 && !pakai7)
        {
            if (Colok1 == "") { Colok1 = bDua.Substring(1, 1); }
            else if (Colok2 == "") { Colok2 = bDua.Substring(1, 1); }
            else if (Colok3 == "") { Colok3 = bDua.Substring(1, 1); }

            if (TutupColok1 == "") { TutupColok1 = "27"; }
            else if (TutupColok2 == "") { TutupColok2 = "27"; }
            else if (TutupColok3 == "") { TutupColok3 = "27"; }

            pakai2 = true;
            pakai7 = true;
        }

        // KARTU 3
        if (bTiga.Substring(1, 1) == bEmpat.Substring(1, 1) && !pakai3 && !pakai4)
        {
            if (Colok1 == "") { Colok1 = bTiga.Substring(1, 1); }
            else if (Colok2 == "") { Colok2 = bTiga.Substring(1, 1); }
            else if (Colok3 == "") { Colok3 = bTiga.Substring(1, 1); }

            if (TutupColok1 == "") { TutupColok1 = "34"; }
            else if (TutupColok2 == "") { TutupColok2 = "34"; }
            else if (TutupColok3 == "") { TutupColok3 = "34"; }

            pakai3 = true;
            pakai4 = true;
        }

        if (bTiga.Substring(1, 1) == bLima.Substring(1, 1) && !pakai3 && !pakai5)
        {
            if (Colok1 == "") { Colok1 = bTiga.Substring(1, 1); }
            else if (Colok2 == "") { Colok2 = bTiga.Substring(1, 1); }
            else if (Colok3 == "") { Colok3 = bTiga.Substring(1, 1); }

            if (TutupColok1 == "") { TutupColok1 = "35"; }
            else if (TutupColok2 == "") { TutupColok2 = "35"; }
            else if (TutupColok3 == "") { TutupColok3 = "35"; }

            pakai3 = true;
            pakai5 = true;
        }

        if (bTiga.Substring(1, 1) == bEnam.Substring(1, 1) && !pakai3 && !pakai6)
        {
            if (Colok1 == "") { Colok1 = bTiga.Substring(1, 1); }
            else if (Colok2 == "") { Colok2 = bTiga.Substring(1, 1); }
            else if (Colok3 == "") { Colok3 = bTiga.Substring(1, 1); }

            if (TutupColok1 == "") { TutupColok1 = "36"; }
            else if (TutupColok2 == "") { TutupColok2 = "36"; }
            else if (TutupColok3 == "") { TutupColok3 = "36"; }

            pakai3 = true;
            pakai6 = true;
        }

        if (bTiga.Substring(1, 1) == bTujuh.Substring(1, 1) && !pakai3 && !pakai7)
        {
            if (Colok1 == "") { Colok1 = bTiga.Substring(1, 1); }
            else if (Colok2 == "") { Colok2 = bTiga.Substring(1, 1); }
            else if (Colok3 == "") { Colok3 = bTiga.Substring(1, 1); }

            if (TutupColok1 == "") { TutupColok1 = "37"; }
            else if (TutupColok2 == "") { TutupColok2 = "37"; }
            else if (TutupColok3 == "") { TutupColok3 = "37"; }

            pakai3 = true;
            pakai7 = true;
        }

        // KARTU 4
        if (bEmpat.Substring(1, 1) == bLima.Substring(1, 1) && !pakai4 && !pakai5)
        {
            if (Colok1 == "") { Colok1 = bEmpat.Substring(1, 1); }
            else if (Colok2 == "") { Colok2 = bEmpat.Substring(1, 1); }
            else if (Colok3 == "") { Colok3 = bEmpat.Substring(1, 1); }

            if (TutupColok1 == "") { TutupColok1 = "45"; }
            else if (TutupColok2 == "") { TutupColok2 = "45"; }
            else if (TutupColok3 == "") { TutupColok3 = "45"; }

            pakai4 = true;
            pakai5 = true;
        }

        if (bEmpat.Substring(1, 1) == bEnam.Substring(1, 1) && !pakai4 && !pakai6)
        {
            if (Colok1 == "") { Colok1 = bEmpat.Substring(1, 1); }
            else if (Colok2 == "") { Colok2 = bEmpat.Substring(1, 1); }
            else if (Colok3 == "") { Colok3 = bEmpat.Substring(1, 1); }

            if (TutupColok1 == "") { TutupColok1 = "46"; }
            else if (TutupColok2 == "") { TutupColok2 = "46"; }
            else if (TutupColok3 == "") { TutupColok3 = "46"; }

            pakai4 = true;
            pakai6 = true;
        }

        if (bEmpat.Substring(1, 1) == bTujuh.Substring(1, 1) && !pakai4 && !pakai7)
        {
            if (Colok1 == "") { Colok1 = bEmpat.Substring(1, 1); }
            else if (Colok2 == "") { Colok2 = bEmpat.Substring(1, 1); }
            else if (Colok3 == "") { Colok3 = bEmpat.Substring(1, 1); }

            if (TutupColok1 == "") { TutupColok1 = "47"; }
            else if (TutupColok2 == "") { TutupColok2 = "47"; }
            else if (TutupColok3 == "") { TutupColok3 = "47"; }

            pakai4 = true;
            pakai7 = true;
        }

        // KARTU 5
        if (bLima.Substring(1, 1) == bEnam.Substring(1, 1) && !pakai5 && !pakai6)
        {
            if (Colok1 == "") { Colok1 = bLima.Substring(1, 1); }
            else if (Colok2 == "") { Colok2 = bLima.Substring(1, 1); }
            else if (Colok3 == "") { Colok3 = bLima.Substring(1, 1); }

            if (TutupColok1 == "") { TutupColok1 = "56"; }
            else if (TutupColok2 == "") { TutupColok2 = "56"; }
            else if (TutupColok3 == "") { TutupColok3 = "56"; }

            pakai5 = true;
            pakai6 = true;
        }

        if (bLima.Substring(1, 1) == bTujuh.Substring(1, 1) && !pakai5 && !pakai7)
        {
            if (Colok1 == "") { Colok1 = bLima.Substring(1, 1); }
            else if (Colok2 == "") { Colok2 = bLima.Substring(1, 1); }
            else if (Colok3 == "") { Colok3 = bLima.Substring(1, 1); }

            if (TutupColok1 == "") { TutupColok1 = "57"; }
            else if (TutupColok2 == "") { TutupColok2 = "57"; }
            else if (TutupColok3 == "") { TutupColok3 = "57"; }

            pakai5 = true;
            pakai7 = true;
        }

        // KARTU 6
        if (bEnam.Substring(1, 1) == bTujuh.Substring(1, 1) && !pakai7 && !pakai6)
        {
            if (Colok1 == "") { Colok1 = bEnam.Substring(1, 1); }
            else if (Colok2 == "") { Colok2 = bEnam.Substring(1, 1); }
            else if (Colok3 == "") { Colok3 = bEnam.Substring(1, 1); }

            if (TutupColok1 == "") { TutupColok1 = "67"; }
            else if (TutupColok2 == "") { TutupColok2 = "67"; }
            else if (TutupColok3 == "") { TutupColok3 = "67"; }

            pakai7 = true;
            pakai6 = true;
        }

        // The full house scan always runs after pairing and then starts the reveal.
        scanFullHouse3();
    }

    /// <summary>
    /// Counts the cards of each rank among the seven and sets bType to "6" for a full house, or to
    /// empty otherwise. It then disables Colok and starts the timed reveal.
    /// </summary>
    void scanFullHouse3()
    {
        // FULL HOUSE : TIGA KARTU SATU NILAI DAN DUA KARTU NILAI LAIN
        Dictionary<string, int> jumlahNilai = new Dictionary<string, int>();

        foreach (string kartu in new string[] { bSatu, bDua, bTiga, bEmpat, bLima, bEnam, bTujuh })
        {
            // The second character is the rank, so the count ignores the first character.
            string nilai = kartu.Substring(1, 1);

            if (jumlahNilai.ContainsKey(nilai)) { jumlahNilai[nilai]++; }
            else { jumlahNilai[nilai] = 1; }
        }

        // The counts are sorted from largest to smallest, so the first two entries are the two
        // biggest groups.
        List<int> jumlah = new List<int>(jumlahNilai.Values);
        jumlah.Sort();
        jumlah.Reverse();

        // For example, ranks 7 7 7 K K 2 9 give counts 3, 2, 1, 1, which is "6". Two groups of
        // three (3, 3, 1) also give "6", but 3, 1, 1, 1, 1 does not.
        if (jumlah[0] >= 3 && jumlah[1] >= 2) { bType = "6"; }
        else { bType = ""; }

        TombolColok.interactable = false;

        // Starts at once and then repeats every KecepatanBukaanKartu seconds until Kartu123
        // cancels it.
        InvokeRepeating("Kartu123", 0f, KecepatanBukaanKartu);
    }

    /// <summary>
    /// Each tick turns over the next card and copies its code from b into l. The seventh tick
    /// cancels the repeat.
    /// </summary>
    void Kartu123()
    {
        // posisiBerapa must be 0 when the reveal starts for card 1 to come first. This method only
        // increments it.
        posisiBerapa++;

        if (posisiBerapa == 1) { lSatu = bSatu; BukaKartu(KartuSatu, lSatu); }
        else if (posisiBerapa == 2) { lDua = bDua; BukaKartu(KartuDua, lDua); }
        else if (posisiBerapa == 3) { lTiga = bTiga; BukaKartu(KartuTiga, lTiga); }
        else if (posisiBerapa == 4) { lEmpat = bEmpat; BukaKartu(KartuEmpat, lEmpat); }
        else if (posisiBerapa == 5) { lLima = bLima; BukaKartu(KartuLima, lLima); }
        else if (posisiBerapa == 6) { lEnam = bEnam; BukaKartu(KartuEnam, lEnam); }
        else if (posisiBerapa == 7) { lTujuh = bTujuh; BukaKartu(KartuTujuh, lTujuh); CancelInvoke("Kartu123"); }
    }

    void BukaKartu(Image gambar, string kartu)
    {
        foreach (Sprite sprite in KartuSprites)
        {
            // Searches every sprite and keeps the last whose name equals the code. If no name
            // matches, the image keeps its current sprite.
            if (sprite.name == kartu) { gambar.sprite = sprite; }
        }

        // The image is shown even when no sprite matched.
        gambar.gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns the seven card images in position order, from 1 to 7.
    /// </summary>
    Image[] GambarKartu()
    {
        return new Image[] { KartuSatu, KartuDua, KartuTiga, KartuEmpat, KartuLima, KartuEnam, KartuTujuh };
    }

    /// <summary>
    /// Hides the seven card images and clears the revealed codes that Kartu123 stored.
    /// </summary>
    void HapusKartu()
    {
        foreach (Image gambar in GambarKartu()) { gambar.gameObject.SetActive(false); }

        lSatu = "";
        lDua = "";
        lTiga = "";
        lEmpat = "";
        lLima = "";
        lEnam = "";
        lTujuh = "";
    }

    /// <summary>
    /// Sets every card image to the back sprite without changing whether it is shown.
    /// </summary>
    void masukKartu()
    {
        foreach (Image gambar in GambarKartu()) { gambar.sprite = BelakangKartu; }
    }

    /// <summary>
    /// Cancels the repeating KartuFlash invoke, if one is running.
    /// </summary>
    void KartuFlashStop()
    {
        CancelInvoke("KartuFlash");
    }

}
