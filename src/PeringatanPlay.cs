/*
 * Shows a warning text in its panel; other code reaches it through the static instance that Awake
 * sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class PeringatanPlay : MonoBehaviour
{
    public static PeringatanPlay instance;

    public GameObject PanelPeringatan;
    public Text TextPeringatan;

    void Awake() { instance = this; }

    public void PopupText(string pesan)
    {
        TextPeringatan.text = pesan;
        PanelPeringatan.SetActive(true);
    }
}
