/*
 * Shows the bonus coin message in its own panel; other code reaches it through the static instance
 * that Awake sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class PesanBonusCoin : MonoBehaviour
{
    public static PesanBonusCoin instance;

    public GameObject PanelBonusCoin;
    public Text TextBonusCoin;

    void Awake() { instance = this; }

    public void PopupText(string pesan)
    {
        TextBonusCoin.text = pesan;
        PanelBonusCoin.SetActive(true);
    }
}
