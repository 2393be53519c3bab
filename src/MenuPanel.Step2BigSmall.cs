/*
 * Runs the second draw of a seven-card round and the exit from the Big/Small side game, with all
 * steps sharing state through MenuPanel fields. step2 downloads and decrypts a card string.
 * AcakKartu2 cuts it into seven two-character codes. When the space-split gives four parts,
 * scanKembarAcakKartu2 abandons draws with a repeated code and greedily pairs codes by their
 * second character into the Colok and TutupColok slots before the reveal timer starts. On exit
 * from Big/Small, a repeating timer flashes random cards, settles on one card outside the seven,
 * and posts the hand; a "Success" reply leads to BigSmallExit, which pays the current hand type,
 * resets the board and reports the credit change through KirimData. KirimData moves the credit and
 * deposit baseline only after the server confirms, so each report is measured from the last
 * confirmed one.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

public partial class MenuPanel : MonoBehaviour
{
    /// <summary>
    /// Coroutine that waits for the download from DataStatic.Step2 to finish, then decrypts the
    /// response body into eData. It waits one more frame before calling AcakKartu2, so the parser
    /// works on the finished text of this request.
    /// </summary>
    public IEnumerator step2()
    {
        WWW loadData = new WWW(DataStatic.Step2);
        yield return loadData;
        // eData is the plaintext that AcakKartu2 reads at fixed offsets, so it must be at least 14
        // characters long or Substring throws ArgumentOutOfRangeException there.
        eData = AESEncrypt.Decrypt(loadData.text);
        yield return null;
        AcakKartu2();
    }

    /// <summary>
    /// Takes card codes from fixed positions of eData: characters 0-1 become bSatu, 2-3 bDua, and
    /// so on up to 12-13 for bTujuh. Separately, the number of space-separated parts decides the
    /// path. Four parts send the draw through the duplicate check and pairing scan; any other count
    /// goes straight to the reveal with the Colok button disabled.
    /// </summary>
    void AcakKartu2()
    {
        bSatu = eData.Substring(0, 2);
        bDua = eData.Substring(2, 2);
        bTiga = eData.Substring(4, 2);
        bEmpat = eData.Substring(6, 2);
        bLima = eData.Substring(8, 2);
        bEnam = eData.Substring(10, 2);
        bTujuh = eData.Substring(12, 2);

        // Splits on single spaces; consecutive spaces produce empty entries, and these count
        // toward the length checked below.
        ptgKartu = eData.Split(' ');


        //Colok
        Colok1 = "";
        // Together with Colok1 above, all six slots are cleared before either path. The scan fills
        // them from slot 1, the direct path leaves them empty, and the scan treats an empty string
        // as a free slot.
        Colok2 = "";
        Colok3 = "";
        TutupColok1 = "";
        TutupColok2 = "";
        TutupColok3 = "";
        // Exactly three separators, giving four parts, enable the scan; for example, a text with
        // no spaces splits into one part and takes the else branch.
        if (ptgKartu.Length == 4)
        {
            scanKembarAcakKartu2();
        }
        else
        {
            // The Colok button is disabled before the reveal timer starts; the scan path ends with
            // the same two steps after filling the slots.
            TombolColok.interactable = false;

            // Kartu123 is called by name now and then every KecepatanBukaanKartu seconds, and it
            // keeps firing until a CancelInvoke with the same name stops it.
            InvokeRepeating("Kartu123", 0f, KecepatanBukaanKartu);
        }
    }

    /// <summary>
    /// Checks all 21 pairs of the seven codes for an exact match; the first duplicate starts the
    /// step coroutine and returns, so no slot is set and the reveal timer is not started from this
    /// call. With no duplicate, it pairs cards whose second character matches, then disables the
    /// Colok button and starts the reveal timer.
    /// </summary>
    void scanKembarAcakKartu2()
    {
        // Comparisons run in the order 1-2, 1-3 through 1-7, then 2-3 through 6-7. Any single hit
        // ends the method, so which pair matched makes no difference to the outcome.
        if (bSatu == bDua)
        {
            StartCoroutine(step());
            return;
        }
        else if (bSatu == bTiga)
        {
            StartCoroutine(step());
            return;
        }
        else if (bSatu == bEmpat)
        {
            StartCoroutine(step());
            return;
        }
        else if (bSatu == bLima)
        {
            StartCoroutine(step());
            return;
        }
        else if (bSatu == bEnam)
        {
            StartCoroutine(step());
            return;
        }
        else if (bSatu == bTujuh)
        {
            StartCoroutine(step());
            return;
        }
        else if (bDua == bTiga)
        {
            StartCoroutine(step());
            return;
        }
        else if (bDua == bEmpat)
        {
            StartCoroutine(step());
            return;
        }
        else if (bDua == bLima)
        {
            StartCoroutine(step());
            return;
        }
        else if (bDua == bEnam)
        {
            StartCoroutine(step());
            return;
        }
        else if (bDua == bTujuh)
        {
            StartCoroutine(step());
            return;
        }
        else if (bTiga == bEmpat)
        {
            StartCoroutine(step());
            return;
        }
        else if (bTiga == bLima)
        {
            StartCoroutine(step());
            return;
        }
        else if (bTiga == bEnam)
        {
            StartCoroutine(step());
            return;
        }
        else if (bTiga == bTujuh)
        {
            StartCoroutine(step());
            return;
        }
        else if (bEmpat == bLima)
        {
            StartCoroutine(step());
            return;
        }
        else if (bEmpat == bEnam)
        {
            StartCoroutine(step());
            return;
        }
        else if (bEmpat == bTujuh)
        {
            StartCoroutine(step());
            return;
        }
        else if (bLima == bEnam)
        {
            StartCoroutine(step());
            return;
        }
        else if (bLima == bTujuh)
        {
            StartCoroutine(step());
            return;
        }
        else if (bEnam == bTujuh)
        {
            StartCoroutine(step());
            return;
        }

        /////////////////// Tutup colok inisial
        bool pakai1 = false, pakai2 = false, pakai3 = false, pakai4 = false, pakai5 = false, pakai6 = false, pakai7 = false;


        //Ini satu
        if ((bSatu.Substring(1, 1) == bDua.Substring(1, 1)) && (pakai1 == false) && (pakai2 == false))
        {

            // Pair test 1-2: when the second characters match and neither card is used yet, the
            // shared character goes into the first empty Colok slot and the card numbers "12" into
            // the first empty TutupColok slot. Both cards are then marked used through the pakai
            // flags. Later tests skip any pair with a used card, so each card joins at most one
            // pair and seven cards give at most three pairs, which is why three slots are enough.
            if (Colok1 == "")
            {
                Colok1 = bSatu.Substring(1, 1);
            }
            else if (Colok2 == "")
            {
                Colok2 = bSatu.Substring(1, 1);
            }
            else if (Colok3 == "")
            {
                Colok3 = bSatu.Substring(1, 1);
            }

            // Colok and TutupColok slots start empty and are filled one of each per matched pair,
            // so slot k of both always describes the same pair.
            if (TutupColok1 == "")
            {
                TutupColok1 = "12";
            }
            else if (TutupColok2 == "")
            {
                TutupColok2 = "12";
            }
            else if (TutupColok3 == "")
            {
                TutupColok3 = "12";
            }

            pakai1 = true;
            pakai2 = true;

        }
        // Worked example with codes A5, B5, C5, D7, E7, F1, G2. Test 1-2 matches on 5, giving
        // Colok1 "5" and TutupColok1 "12". This 1-3 test and the later 2-3 test fail because cards
        // 1 and 2 are already used. Test 4-5 matches on 7, giving Colok2 "7" and TutupColok2 "45".
        // Card 3 stays unpaired even though it shares 5.
        if ((bSatu.Substring(1, 1) == bTiga.Substring(1, 1)) && (pakai1 == false) && (pakai3 == false))
        {
            if (Colok1 == "")
            {
                Colok1 = bSatu.Substring(1, 1);
            }
            else if (Colok2 == "")
            {
                Colok2 = bSatu.Substring(1, 1);
            }
            else if (Colok3 == "")
            {
                Colok3 = bSatu.Substring(1, 1);
            }

            if (TutupColok1 == "")
            {
                TutupColok1 = "13";
            }
            else if (TutupColok2 == "")
            {
                TutupColok2 = "13";
            }
            else if (TutupColok3 == "")
            {
                TutupColok3 = "13";
            }

            pakai1 = true;
            pakai3 = true;

        }
        // Once any earlier test has used card 1, this test and the remaining card-1 tests are all
        // skipped by the pakai1 check.
        if ((bSatu.Substring(1, 1) == bEmpat.Substring(1, 1)) && (pakai1 == false) && (pakai4 == false))
        {
            if (Colok1 == "")
            {
                Colok1 = bSatu.Substring(1, 1);
            }
            else if (Colok2 == "")
            {
                Colok2 = bSatu.Substring(1, 1);
            }
            else if (Colok3 == "")
            {
                Colok3 = bSatu.Substring(1, 1);
            }
            if (TutupColok1 == "")
            {
                TutupColok1 = "14";
            }
            else if (TutupColok2 == "")
            {
                TutupColok2 = "14";
            }
            else if (TutupColok3 == "")
            {
                TutupColok3 = "14";
            }
            pakai1 = true;
            pakai4 = true;

        }
        if ((bSatu.Substring(1, 1) == bLima.Substring(1, 1)) && (pakai1 == false) && (pakai5 == false))
        {
            if (Colok1 == "")
            {
                Colok1 = bSatu.Substring(1, 1);
            }
            else if (Colok2 == "")
            {
                Colok2 = bSatu.Substring(1, 1);
            }
            else if (Colok3 == "")
            {
                Colok3 = bSatu.Substring(1, 1);
            }
            if (TutupColok1 == "")
            {
                TutupColok1 = "15";
            }
            else if (TutupColok2 == "")
            {
                TutupColok2 = "15";
            }
            else if (TutupColok3 == "")
            {
                TutupColok3 = "15";
            }
            pakai1 = true;
            pakai5 = true;

        }
        if ((bSatu.Substring(1, 1) == bEnam.Substring(1, 1)) && (pakai1 == false) && (pakai6 == false))
        {
            if (Colok1 == "")
            {
                Colok1 = bSatu.Substring(1, 1);
            }
            else if (Colok2 == "")
            {
                Colok2 = bSatu.Substring(1, 1);
            }
            else if (Colok3 == "")
            {
                Colok3 = bSatu.Substring(1, 1);
            }
            if (TutupColok1 == "")
            {
                TutupColok1 = "16";
            }
            else if (TutupColok2 == "")
            {
                TutupColok2 = "16";
            }
            else if (TutupColok3 == "")
            {
                TutupColok3 = "16";
            }
            pakai1 = true;
            pakai6 = true;

        }
        if ((bSatu.Substring(1, 1) == bTujuh.Substring(1, 1)) && (pakai1 == false) && (pakai7 == false))
        {
            if (Colok1 == "")
            {
                Colok1 = bSatu.Substring(1, 1);
            }
            else if (Colok2 == "")
            {
                Colok2 = bSatu.Substring(1, 1);
            }
            else if (Colok3 == "")
            {
                Colok3 = bSatu.Substring(1, 1);
            }
            if (TutupColok1 == "")
            {
                TutupColok1 = "17";
            }
            else if (TutupColok2 == "")
            {
                TutupColok2 = "17";
            }
            else if (TutupColok3 == "")
            {
                TutupColok3 = "17";
            }
            pakai1 = true;
            pakai7 = true;

        }
        //Ini dua
        if ((bDua.Substring(1, 1) == bTiga.Substring(1, 1)) && (pakai2 == false) && (pakai3 == false))
        {
            if (Colok1 == "")
            {
                Colok1 = bDua.Substring(1, 1);
            }
            else if (Colok2 == "")
            {
                Colok2 = bDua.Substring(1, 1);
            }
            else if (Colok3 == "")
            {
                Colok3 = bDua.Substring(1, 1);
            }
            if (TutupColok1 == "")
            {
                TutupColok1 = "23";
            }
            else if (TutupColok2 == "")
            {
                TutupColok2 = "23";
            }
            else if (TutupColok3 == "")
            {
                TutupColok3 = "23";
            }
            pakai2 = true;
            pakai3 = true;

        }
        // Pairs are taken by first card, then second, so a lower-numbered partner wins. If cards
        // 2, 3 and 4 share a character and 2-3 matched first, this test is skipped, and card 4 may
        // still pair with 5, 6 or 7.
        if ((bDua.Substring(1, 1) == bEmpat.Substring(1, 1)) && (pakai2 == false) && (pakai4 == false))
        {
            if (Colok1 == "")
            {
                Colok1 = bDua.Substring(1, 1);
            }
            else if (Colok2 == "")
            {
                Colok2 = bDua.Substring(1, 1);
            }
            else if (Colok3 == "")
            {
                Colok3 = bDua.Substring(1, 1);
            }
            if (TutupColok1 == "")
            {
                TutupColok1 = "24";
            }
            else if (TutupColok2 == "")
            {
                TutupColok2 = "24";
            }
            else if (TutupColok3 == "")
            {
                TutupColok3 = "24";
            }
            pakai2 = true;
            pakai4 = true;

        }
        if ((bDua.Substring(1, 1) == bLima.Substring(1, 1)) && (pakai2 == false) && (pakai5 == false))
        {
            if (Colok1 == "")
            {
                Colok1 = bDua.Substring(1, 1);
            }
            else if (Colok2 == "")
            {
                Colok2 = bDua.Substring(1, 1);
            }
            else if (Colok3 == "")
            {
                Colok3 = bDua.Substring(1, 1);
            }
            if (TutupColok1 == "")
            {
                TutupColok1 = "25";
            }
            else if (TutupColok2 == "")
            {
                TutupColok2 = "25";
            }
            else if (TutupColok3 == "")
            {
                TutupColok3 = "25";
            }
            pakai2 = true;
            pakai5 = true;

        }
        if ((bDua.Substring(1, 1) == bEnam.Substring(1, 1)) && (pakai2 == false) && (pakai6 == false))
        {
            if (Colok1 == "")
            {
                Colok1 = bDua.Substring(1, 1);
            }
            else if (Colok2 == "")
            {
                Colok2 = bDua.Substring(1, 1);
            }
            else if (Colok3 == "")
            {
                Colok3 = bDua.Substring(1, 1);
            }
            if (TutupColok1 == "")
            {
                TutupColok1 = "26";
            }
            else if (TutupColok2 == "")
            {
                TutupColok2 = "26";
            }
            else if (TutupColok3 == "")
            {
                TutupColok3 = "26";
            }
            pakai2 = true;
            pakai6 = true;

        }
        if ((bDua.Substring(1, 1) == bTujuh.Substring(1, 1)) && (pakai2 == false) && (pakai7 == false))
        {
            if (Colok1 == "")
            {
                Colok1 = bDua.Substring(1, 1);
            }
            else if (Colok2 == "")
            {
                Colok2 = bDua.Substring(1, 1);
            }
            else if (Colok3 == "")
            {
                Colok3 = bDua.Substring(1, 1);
            }
            if (TutupColok1 == "")
            {
                TutupColok1 = "27";
            }
            else if (TutupColok2 == "")
            {
                TutupColok2 = "27";
            }
            else if (TutupColok3 == "")
            {
                TutupColok3 = "27";
            }
            pakai2 = true;
            pakai7 = true;

        }
        //Ini tiga
        if ((bTiga.Substring(1, 1) == bEmpat.Substring(1, 1)) && (pakai3 == false) && (pakai4 == false))
        {
            if (Colok1 == "")
            {
                Colok1 = bTiga.Substring(1, 1);
            }
            else if (Colok2 == "")
            {
                Colok2 = bTiga.Substring(1, 1);
            }
            else if (Colok3 == "")
            {
                Colok3 = bTiga.Substring(1, 1);
            }
            if (TutupColok1 == "")
            {
                TutupColok1 = "34";
            }
            else if (TutupColok2 == "")
            {
                TutupColok2 = "34";
            }
            else if (TutupColok3 == "")
            {
                TutupColok3 = "34";
            }
            pakai3 = true;
            pakai4 = true;

        }
        // Each TutupColok value is the two one-based card positions with the lower one first, so
        // "35" means the third and fifth codes.
        if ((bTiga.Substring(1, 1) == bLima.Substring(1, 1)) && (pakai3 == false) && (pakai5 == false))
        {
            if (Colok1 == "")
            {
                Colok1 = bTiga.Substring(1, 1);
            }
            else if (Colok2 == "")
            {
                Colok2 = bTiga.Substring(1, 1);
            }
            else if (Colok3 == "")
            {
                Colok3 = bTiga.Substring(1, 1);
            }
            if (TutupColok1 == "")
            {
                TutupColok1 = "35";
            }
            else if (TutupColok2 == "")
            {
                TutupColok2 = "35";
            }
            else if (TutupColok3 == "")
            {
                TutupColok3 = "35";
            }
            pakai3 = true;
            pakai5 = true;

        }
        if ((bTiga.Substring(1, 1) == bEnam.Substring(1, 1)) && (pakai3 == false) && (pakai6 == false))
        {
            if (Colok1 == "")
            {
                Colok1 = bTiga.Substring(1, 1);
            }
            else if (Colok2 == "")
            {
                Colok2 = bTiga.Substring(1, 1);
            }
            else if (Colok3 == "")
            {
                Colok3 = bTiga.Substring(1, 1);
            }
            if (TutupColok1 == "")
            {
                TutupColok1 = "36";
            }
            else if (TutupColok2 == "")
            {
                TutupColok2 = "36";
            }
            else if (TutupColok3 == "")
            {
                TutupColok3 = "36";
            }
            pakai3 = true;
            pakai6 = true;

        }
        if ((bTiga.Substring(1, 1) == bTujuh.Substring(1, 1)) && (pakai3 == false) && (pakai7 == false))
        {
            if (Colok1 == "")
            {
                Colok1 = bTiga.Substring(1, 1);
            }
            else if (Colok2 == "")
            {
                Colok2 = bTiga.Substring(1, 1);
            }
            else if (Colok3 == "")
            {
                Colok3 = bTiga.Substring(1, 1);
            }
            if (TutupColok1 == "")
            {
                TutupColok1 = "37";
            }
            else if (TutupColok2 == "")
            {
                TutupColok2 = "37";
            }
            else if (TutupColok3 == "")
            {
                TutupColok3 = "37";
            }
            pakai3 = true;
            pakai7 = true;

        }
        //Ini empat
        if ((bEmpat.Substring(1, 1) == bLima.Substring(1, 1)) && (pakai4 == false) && (pakai5 == false))
        {
            if (Colok1 == "")
            {
                Colok1 = bEmpat.Substring(1, 1);
            }
            else if (Colok2 == "")
            {
                Colok2 = bEmpat.Substring(1, 1);
            }
            else if (Colok3 == "")
            {
                Colok3 = bEmpat.Substring(1, 1);
            }
            if (TutupColok1 == "")
            {
                TutupColok1 = "45";
            }
            else if (TutupColok2 == "")
            {
                TutupColok2 = "45";
            }
            else if (TutupColok3 == "")
            {
                TutupColok3 = "45";
            }
            pakai4 = true;
            pakai5 = true;

        }
        if ((bEmpat.Substring(1, 1) == bEnam.Substring(1, 1)) && (pakai4 == false) && (pakai6 == false))
        {
            if (Colok1 == "")
            {
                Colok1 = bEmpat.Substring(1, 1);
            }
            else if (Colok2 == "")
            {
                Colok2 = bEmpat.Substring(1, 1);
            }
            else if (Colok3 == "")
            {
                Colok3 = bEmpat.Substring(1, 1);
            }
            if (TutupColok1 == "")
            {
                TutupColok1 = "46";
            }
            else if (TutupColok2 == "")
            {
                TutupColok2 = "46";
            }
            else if (TutupColok3 == "")
            {
                TutupColok3 = "46";
            }
            pakai4 = true;
            pakai6 = true;

        }
        if ((bEmpat.Substring(1, 1) == bTujuh.Substring(1, 1)) && (pakai4 == false) && (pakai7 == false))
        {
            if (Colok1 == "")
            {
                Colok1 = bEmpat.Substring(1, 1);
            }
            else if (Colok2 == "")
            {
                Colok2 = bEmpat.Substring(1, 1);
            }
            else if (Colok3 == "")
            {
                Colok3 = bEmpat.Substring(1, 1);
            }
            if (TutupColok1 == "")
            {
                TutupColok1 = "47";
            }
            else if (TutupColok2 == "")
            {
                TutupColok2 = "47";
            }
            else if (TutupColok3 == "")
            {
                TutupColok3 = "47";
            }
            pakai4 = true;
            pakai7 = true;

        }
        //Ini lima
        if ((bLima.Substring(1, 1) == bEnam.Substring(1, 1)) && (pakai5 == false) && (pakai6 == false))
        {
            if (Colok1 == "")
            {
                Colok1 = bLima.Substring(1, 1);
            }
            else if (Colok2 == "")
            {
                Colok2 = bLima.Substring(1, 1);
            }
            else if (Colok3 == "")
            {
                Colok3 = bLima.Substring(1, 1);
            }
            if (TutupColok1 == "")
            {
                TutupColok1 = "56";
            }
            else if (TutupColok2 == "")
            {
                TutupColok2 = "56";
            }
            else if (TutupColok3 == "")
            {
                TutupColok3 = "56";
            }
            pakai5 = true;
            pakai6 = true;

        }
        if ((bLima.Substring(1, 1) == bTujuh.Substring(1, 1)) && (pakai5 == false) && (pakai7 == false))
        {
            if (Colok1 == "")
            {
                Colok1 = bLima.Substring(1, 1);
            }
            else if (Colok2 == "")
            {
                Colok2 = bLima.Substring(1, 1);
            }
            else if (Colok3 == "")
            {
                Colok3 = bLima.Substring(1, 1);
            }
            if (TutupColok1 == "")
            {
                TutupColok1 = "57";
            }
            else if (TutupColok2 == "")
            {
                TutupColok2 = "57";
            }
            else if (TutupColok3 == "")
            {
                TutupColok3 = "57";
            }
            pakai5 = true;
            pakai7 = true;

        }
        //Ini enam
        if ((bEnam.Substring(1, 1) == bTujuh.Substring(1, 1)) && (pakai6 == false) && (pakai7 == false))
        {
            // This is the last possible pair, 6-7, and it fills a slot only if neither card was
            // used by any test above.
            if (Colok1 == "")
            {
                Colok1 = bEnam.Substring(1, 1);
            }
            else if (Colok2 == "")
            {
                Colok2 = bEnam.Substring(1, 1);
            }
            else if (Colok3 == "")
            {
                Colok3 = bEnam.Substring(1, 1);
            }
            if (TutupColok1 == "")
            {
                TutupColok1 = "67";
            }
            else if (TutupColok2 == "")
            {
                TutupColok2 = "67";
            }
            else if (TutupColok3 == "")
            {
                TutupColok3 = "67";
            }
            pakai6 = true;
            pakai7 = true;

        }

        //Setelah Kartu Selsai
        TombolColok.interactable = false;

        // Reached only when no two codes are equal; from here the reveal runs as in the direct
        // branch of AcakKartu2, but with the pair slots filled.
        InvokeRepeating("Kartu123", 0f, KecepatanBukaanKartu);
    }

    /// <summary>
    /// Reads the four bet fields into bet01 to bet04, and an empty field counts as 0. Any other
    /// text must parse as an int, or int.Parse throws FormatException and the later fields are left
    /// unread.
    /// </summary>
    void NilaiBet()
    {
        if (BetSatu.text == "")
        {
            bet01 = 0;
        }
        else
        {
            bet01 = int.Parse(BetSatu.text);
        }
        if (BetDua.text == "")
        {
            bet02 = 0;
        }
        else
        {
            bet02 = int.Parse(BetDua.text);
        }
        if (BetTiga.text == "")
        {
            bet03 = 0;
        }
        else
        {
            bet03 = int.Parse(BetTiga.text);
        }
        if (BetEmpat.text == "")
        {
            bet04 = 0;
        }
        else
        {
            bet04 = int.Parse(BetEmpat.text);
        }
    }

    /// <summary>
    /// Refreshes the payout labels: the total of the four bets times a fixed multiplier per hand.
    /// Example: bets 10, 0, 5 and an empty field give a total of 15. NilaiRoyalFlush then shows
    /// 7500, NilaiAKingOf5 3750, NilaiStraightFlush 1800, NilaiFullHouse 105, and both pair rows
    /// 15.
    /// </summary>
    private void Tambah1()
    {
        NilaiBet();

        // Kali is not applied to these payouts; BigSmallExit multiplies the bet total by Kali only
        // when it reports it.
        int totalBet = bet01 + bet02 + bet03 + bet04;

        NilaiRoyalFlush.text = System.Convert.ToString(500 * totalBet);
        NilaiAKingOf5.text = System.Convert.ToString(250 * totalBet);
        NilaiStraightFlush.text = System.Convert.ToString(120 * totalBet);
        NilaiAKingOf4.text = System.Convert.ToString(50 * totalBet);
        NilaiFullHouse.text = System.Convert.ToString(7 * totalBet);
        NilaiFlush.text = System.Convert.ToString(5 * totalBet);
        NilaiStraight.text = System.Convert.ToString(3 * totalBet);
        NilaiAKingOf3.text = System.Convert.ToString(2 * totalBet);
        NilaiPair2.text = System.Convert.ToString(1 * totalBet);
        NilaiAcePair.text = System.Convert.ToString(1 * totalBet);
    }

    /// <summary>
    /// Moves part of the accumulated lbABonus into the four bonus labels. When lbABonus is at least
    /// 10000, each label grows by 100 up to its own cap (1000000, 400000, 200000, 100000) and
    /// lbABonus drops by 10000. Each call does one step, so 25000 becomes 15000 after a single +100
    /// on each label.
    /// </summary>
    private void Bonus()
    {
        // All four labels are parsed before the threshold test, so non-integer text in any of them
        // throws even on a call that adds nothing.
        int royalflush = int.Parse(NilaiBonusRoyalFlush.text);
        int aking5 = int.Parse(NilaiBonus5ofAKing.text);
        int straightflush = int.Parse(NilaiBonusStraightFlush.text);
        int aking4 = int.Parse(NilaiBonus4ofAKing.text);

        if (int.Parse(lbABonus) >= 10000)
        {
            // The cap test reads the value before adding, so any value under the cap still gets
            // the full 100. For example, 999950 becomes 1000050, and the next qualifying call sets
            // it to 1000000.
            if (royalflush < 1000000)
            {
                NilaiBonusRoyalFlush.text = System.Convert.ToString(royalflush + 100);
            }
            else if (royalflush >= 1000000)
            {
                NilaiBonusRoyalFlush.text = "1000000";
            }
            if (aking5 < 400000)
            {
                NilaiBonus5ofAKing.text = System.Convert.ToString(aking5 + 100);
            }
            else if (aking5 >= 400000)
            {
                NilaiBonus5ofAKing.text = "400000";
            }
            if (straightflush < 200000)
            {
                NilaiBonusStraightFlush.text = System.Convert.ToString(straightflush + 100);
            }
            else if (straightflush >= 200000)
            {
                NilaiBonusStraightFlush.text = "200000";
            }
            if (aking4 < 100000)
            {
                NilaiBonus4ofAKing.text = System.Convert.ToString(aking4 + 100);
            }
            else if (aking4 >= 100000)
            {
                NilaiBonus4ofAKing.text = "100000";
            }
            int abonus = int.Parse(lbABonus);
            abonus -= 10000;
            lbABonus = abonus.ToString();
        }



    }

    /// <summary>
    /// Adds the parsed value of kurang to the credit in AngkaCredit and writes the sum back; kredit
    /// keeps the credit from before the addition. A negative kurang lowers the credit, and Kali is
    /// refreshed from lbKali for later bet totals.
    /// </summary>
    void Kurang150()
    {
        int k = int.Parse(kurang);

        kredit = int.Parse(AngkaCredit.text);
        int hasil = kredit + k;

        AngkaCredit.text = hasil.ToString();

        Kali = int.Parse(lbKali);
    }

    /// <summary>
    /// Enables Coin In only while the deposit text is not exactly "0", and Coin Out only while the
    /// credit text is not exactly "0". The test compares text, so an empty string counts as
    /// nonzero.
    /// </summary>
    void OnOffCoinInOut()
    {
        if (Deposit.text == "0")
        {
            TombolCoinIn.interactable = false;
        }
        else
        {
            TombolCoinIn.interactable = true;
        }

        if (AngkaCredit.text == "0")
        {
            TombolCoinOut.interactable = false;
        }
        else
        {
            TombolCoinOut.interactable = true;
        }

    }

    /// <summary>
    /// Leaves the Big/Small game by drawing one final card: it sets the bKlik and bMouse markers,
    /// calls PointAsal, limits the draw to three outcome pools and starts a shuffle timer that
    /// ticks every 0.01 seconds.
    /// </summary>
    public void TombolBigSmall_Exit()
    {

        bKlik = "1";

        bMouse = "7";

        PointAsal();

        // The four Big/Small buttons, exit included, are locked before the timer starts, so a
        // second press cannot start a second repeating invoke while one is running.
        TombolBigSmallOff();

        // Entries "1", "2" and "3" make the timer pick KartuDraw, KartuSmall or KartuBig, each
        // with equal chance.
        KartuBigSmallDraw = new string[] { "1", "2", "3" };
        MusicManager.instance.SoundKartuKocok();
        InvokeRepeating("TimerHasilBigSmallExit", 0f, 0.01f);
    }

    /// <summary>
    /// Each tick shows a random card from KartuSemua as a shuffle effect, and the tenth tick
    /// settles the result. AcakKartuBigSmall counts the ticks and is reset to 0 there, so the next
    /// exit again runs ten ticks.
    /// </summary>
    void TimerHasilBigSmallExit()
    {
        AcakKartuBigSmall++;
        TampilKartuAcak(KartuSemua[random.Next(KartuSemua.Length)]);

        if (AcakKartuBigSmall == 10)
        {
            // random.Next over three entries returns 0, 1 or 2, so each pool is chosen with
            // probability one third.
            Acak = random.Next(KartuBigSmallDraw.Length);
            KartuAcakBigSmallDraw = KartuBigSmallDraw[Acak];

            if (KartuAcakBigSmallDraw == "1")
            {
                KartuDrawSmallBig = KartuDraw;
            }
            else if (KartuAcakBigSmallDraw == "2")
            {
                KartuDrawSmallBig = KartuSmall;
            }
            else if (KartuAcakBigSmallDraw == "3")
            {
                KartuDrawSmallBig = KartuBig;
            }

            // Draws from the chosen pool until the card differs from all seven hand cards lSatu to
            // lTujuh. The pool must hold at least one card outside those seven, or this loop does
            // not end.
            do
            {
                Acak = random.Next(KartuDrawSmallBig.Length);
                KartuAcak = KartuDrawSmallBig[Acak];
            } while ((KartuAcak == lSatu) || (KartuAcak == lDua) || (KartuAcak == lTiga) || (KartuAcak == lEmpat) || (KartuAcak == lLima) || (KartuAcak == lEnam) || (KartuAcak == lTujuh));

            // Cancelled before the final card is shown, so no later tick can overwrite
            // KartuHasilBigSmall with a random shuffle card.
            CancelInvoke("TimerHasilBigSmallExit");

            AcakKartuBigSmall = 0;

            MusicManager.instance.StopSound();

            TampilKartuAcak(KartuAcak);

            // The sprite index runs opposite to the pool number: draw uses index 2, small uses 1
            // and big uses 0, so BackgroundHasilBigSmallSprites needs at least three entries.
            if (KartuAcakBigSmallDraw == "1")
            {
                BackgroundHasilBigSmall.sprite = BackgroundHasilBigSmallSprites[2];
            }
            else if (KartuAcakBigSmallDraw == "2")
            {
                BackgroundHasilBigSmall.sprite = BackgroundHasilBigSmallSprites[1];
            }
            else if (KartuAcakBigSmallDraw == "3")
            {
                BackgroundHasilBigSmall.sprite = BackgroundHasilBigSmallSprites[0];
            }

            BackgroundHasilBigSmall.gameObject.SetActive(true);

            // The result text reads TIE whichever pool the card came from.
            SetHasilBigSmallTie();

            StartCoroutine(BigSmallAkhirCoroutine());
        }
    }

    /// <summary>
    /// Posts the seven hand cards and the table number, each encrypted, to
    /// DataStatic.AkhirBigSmall. BigSmallExit is scheduled one second later only when the reply
    /// body is exactly "Success". Any other reply, or a failed request, leaves the result screen up
    /// with the Big/Small buttons still locked.
    /// </summary>
    IEnumerator BigSmallAkhirCoroutine()
    {
        WWWForm urlParameters = new WWWForm();

        urlParameters.AddField("l1", AESEncrypt.Encrypt(lSatu));
        urlParameters.AddField("l2", AESEncrypt.Encrypt(lDua));
        urlParameters.AddField("l3", AESEncrypt.Encrypt(lTiga));
        urlParameters.AddField("l4", AESEncrypt.Encrypt(lEmpat));
        urlParameters.AddField("l5", AESEncrypt.Encrypt(lLima));
        urlParameters.AddField("l6", AESEncrypt.Encrypt(lEnam));
        urlParameters.AddField("l7", AESEncrypt.Encrypt(lTujuh));
        // The table number is parsed and formatted again, so surrounding whitespace and leading
        // zeros are dropped (" 07" is sent as "7"), and non-numeric text throws before the request
        // is made.
        urlParameters.AddField("meja", AESEncrypt.Encrypt(System.Convert.ToString(int.Parse(Meja.text))));

        WWW www = new WWW(DataStatic.AkhirBigSmall, urlParameters);

        yield return www;

        if (www.text == "Success")
        {
            Invoke("BigSmallExit", 1f);
        }

        yield return null;
    }

    /// <summary>
    /// Returns the panel to the main game: hides the Big/Small controls, clears the cards and
    /// restores the main buttons. It then pays the win for the hand type in bType, resets payout
    /// labels and bets, and reports the credit change and the bet total through KirimData.
    /// </summary>
    public void BigSmallExit()
    {

        TombolBigSmallExit.gameObject.SetActive(false);

        TombolBigSmallBig.gameObject.SetActive(false);

        TombolBigSmallSmall.gameObject.SetActive(false);

        TombolBigSmallCollect.gameObject.SetActive(false);

        BackgroundHasilBigSmall.gameObject.SetActive(false);

        HapusKartu();

        posisiBerapa = 0;

        // This runs before the payout below, so it sees the credit from before the win; each
        // winning branch then enables Coin Out itself in case the credit was "0" until now.
        OnOffCoinInOut();

        TombolBank.interactable = true;

        TombolChat.interactable = true;

        TombolExit.gameObject.SetActive(true);

        TombolGantung.gameObject.SetActive(true);

        TombolBigSmall.gameObject.SetActive(true);

        // The Big/Small button becomes visible but stays unclickable until other code enables it.
        TombolBigSmall.interactable = false;

        TombolBetCollect.gameObject.SetActive(true);

        TombolDeal.gameObject.SetActive(true);

        // The four jackpot rows are zeroed without being paid; only the bType cases below add a
        // win to the credit.
        NilaiRoyalFlush.text = "0";

        NilaiAKingOf5.text = "0";

        NilaiStraightFlush.text = "0";

        NilaiAKingOf4.text = "0";

        // bType values "6" down to "1" each cancel that hand's repeating invoke and add its payout
        // label to the credit; any other bType adds nothing. The label is read here, before it is
        // reset to "0" further down, so this order must stay. Example: NilaiFullHouse "105" and
        // credit "40" give "145".
        if (bType == "6")
        {
            CancelInvoke("TimerFullHouse");

            int full = int.Parse(NilaiFullHouse.text);

            kredit = int.Parse(AngkaCredit.text);
            AngkaCredit.text = System.Convert.ToString(full + kredit);

            TombolCoinOut.interactable = true;

        }
        else if (bType == "5")
        {
            CancelInvoke("TimerFlush");

            int flush = int.Parse(NilaiFlush.text);

            kredit = int.Parse(AngkaCredit.text);
            AngkaCredit.text = System.Convert.ToString(flush + kredit);

            TombolCoinOut.interactable = true;
        }
        else if (bType == "4")
        {
            CancelInvoke("TimerStraight");

            int straight = int.Parse(NilaiStraight.text);

            kredit = int.Parse(AngkaCredit.text);
            AngkaCredit.text = System.Convert.ToString(straight + kredit);

            TombolCoinOut.interactable = true;

        }
        else if (bType == "3")
        {
            CancelInvoke("TimerTigaofAkind");

            int aking3 = int.Parse(NilaiAKingOf3.text);

            kredit = int.Parse(AngkaCredit.text);
            AngkaCredit.text = System.Convert.ToString(aking3 + kredit);

            TombolCoinOut.interactable = true;

        }
        else if (bType == "2")
        {
            CancelInvoke("TimerDuaPair");

            int pair2 = int.Parse(NilaiPair2.text);

            kredit = int.Parse(AngkaCredit.text);
            AngkaCredit.text = System.Convert.ToString(pair2 + kredit);

            TombolCoinOut.interactable = true;

        }
        else if (bType == "1")
        {
            CancelInvoke("TimerAcePair");

            int acepair = int.Parse(NilaiAcePair.text);

            kredit = int.Parse(AngkaCredit.text);
            AngkaCredit.text = System.Convert.ToString(acepair + kredit);

            TombolCoinOut.interactable = true;

        }

        // Titles go back to their plain text and payout values to "0", after the credit has
        // already taken the win.
        FullHouse.text = "F U L L H O U S E";

        NilaiFullHouse.text = "0";

        Flush.text = "F L U S H";

        NilaiFlush.text = "0";

        Straight.text = "S T R A I G H T";

        NilaiStraight.text = "0";

        AKingOf3.text = "3  O F  A  K I N D";

        NilaiAKingOf3.text = "0";

        Pair2.text = "2 PAIR 10";

        NilaiPair2.text = "0";

        AcePair.text = "PAIR AS";

        NilaiAcePair.text = "0";

        MusicManager.instance.StopSound();

        // Bets are read and multiplied by Kali before the bet fields are set to "0" below;
        // reversing the order would report a bet of 0. Example: bets 10 and 5 with Kali 10 report
        // 150.
        NilaiBet();
        Kali = int.Parse(lbKali);

        int totalBet = (bet01 + bet02 + bet03 + bet04) * Kali;


        BetSatu.text = "0";

        // Only the first bet field stays visible; the other three are hidden, and all four are
        // reset to "0".
        BetDua.gameObject.SetActive(false);
        BetDua.text = "0";

        BetTiga.gameObject.SetActive(false);
        BetTiga.text = "0";

        BetEmpat.gameObject.SetActive(false);
        BetEmpat.text = "0";

        // The change is measured in deposit units, with credit scaled by Kali and added to the
        // deposit, both for the stored baseline and for the current values.
        int creditawal = int.Parse(lbCreditAwal);

        int depositawal = int.Parse(lbDepositAwal);

        int addKredit = int.Parse(AngkaCredit.text);

        // Thousands separators are removed from the deposit text before parsing.
        int depo = int.Parse(Deposit.text.Replace(",", ""));

        int kreditSebelumnya = creditawal * Kali + depositawal;// Untuk Mengambil Nilai Kredit Sebelumnya
        int perubahanKredit = addKredit * Kali + depo - kreditSebelumnya; // Untuk Mengambil Nilai Kredit Setelah di Update

        // Example: Kali 10, lbCreditAwal 50, lbDepositAwal 1000, current credit 65 and deposit
        // "1,000" give 1500 before and 1650 now, so 150 is sent with the bet total.
        StartCoroutine(KirimData(perubahanKredit, totalBet));
    }

    /// <summary>
    /// Shows the given card code on the KartuHasilBigSmall slot through BukaKartu; the timer uses
    /// it both for shuffle frames and for the final card.
    /// </summary>
    void TampilKartuAcak(string kartu)
    {
        BukaKartu(KartuHasilBigSmall, kartu);
    }

    /// <summary>
    /// Makes all four Big/Small buttons unclickable while the exit result is drawn; BigSmallExit
    /// hides them afterwards.
    /// </summary>
    void TombolBigSmallOff()
    {
        TombolBigSmallBig.interactable = false;
        TombolBigSmallSmall.interactable = false;
        TombolBigSmallCollect.interactable = false;
        TombolBigSmallExit.interactable = false;
    }

    void SetHasilBigSmallTie()
    {
        // Keluar dari Big Small dihitung seri : nilai menang tidak bertambah dan tidak hilang
        HasilBigSmall.text = "TIE";
    }

    /// <summary>
    /// Posts the user, table, credit change and bet, each encrypted, to DataStatic.KirimData. On an
    /// exact "Success" reply, the current credit and the comma-free deposit become the new
    /// baseline. On any other reply the baseline stays, so the next report still includes this
    /// change.
    /// </summary>
    IEnumerator KirimData(int credit, int bet)
    {
        WWWForm form = new WWWForm();
        form.AddField("user", AESEncrypt.Encrypt(Username.text));
        form.AddField("meja", AESEncrypt.Encrypt(System.Convert.ToString(int.Parse(Meja.text))));
        form.AddField("credit", AESEncrypt.Encrypt(credit.ToString()));
        form.AddField("bet", AESEncrypt.Encrypt(bet.ToString()));

        WWW www = new WWW(DataStatic.KirimData, form);
        yield return www;

        if (www.text == "Success")
        {
            // Perubahan berikutnya dihitung dari Kredit dan Deposit ini
            lbCreditAwal = AngkaCredit.text;
            // Commas are stripped because BigSmallExit parses lbDepositAwal with int.Parse and no
            // further cleanup.
            lbDepositAwal = Deposit.text.Replace(",", "");
        }

        yield return null;
    }

}
