/*
 * Plays the warning or shuffle clip through one shared AudioSource, reached through the static
 * instance Awake sets, so starting one clip replaces the other.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public static MusicManager instance;

    public AudioSource SumberSuara;
    public AudioClip SuaraPesanPeringatan;
    public AudioClip SuaraKartuKocok;

    void Awake() { instance = this; }

    public void SoundPesanPeringatan() { Mainkan(SuaraPesanPeringatan); }

    public void SoundKartuKocok() { Mainkan(SuaraKartuKocok); }

    public void StopSound() { SumberSuara.Stop(); }

    void Mainkan(AudioClip suara)
    {
        SumberSuara.clip = suara;
        SumberSuara.Play();
    }
}
