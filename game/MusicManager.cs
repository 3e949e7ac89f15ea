/*
 * Plays background music through one persistent AudioSource and remembers in PlayerPrefs whether
 * music is on. Awake keeps the first instance across scene loads, fetches the AudioSource on the
 * same GameObject and reads the saved flag, which defaults to on.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{

    #region Properties

    const string ENABLE_MUSIC = "enable_music";

    public AudioClip bg_gameplay, bg_select_level, bg_menu, game_over, victory;
    AudioSource audioSource;

    bool isMusicOn;
    public bool IsMusicOn { get { return isMusicOn; } }

    #endregion Properties

    #region Config

    static MusicManager instance;

    MusicManager() { }

    #endregion Config

    #region Init

    void Awake() {
        if (instance == null) {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else {
            // A duplicate removes its component and returns before touching the AudioSource or the
            // flag.
            Destroy(this);
            return;
        }
        audioSource = GetComponent<AudioSource>();
        isMusicOn = PlayerPrefs.GetInt(ENABLE_MUSIC, 1) == 1;
    }

    #endregion Init


    #region Controller

    public void PlayMusic(AudioClip musicClip, bool isLoop) {
        // While music is off the request is dropped, not remembered, so turning music back on
        // plays bg_menu instead.
        if (isMusicOn == false) {
            return;
        }
        audioSource.loop = isLoop;
        audioSource.clip = musicClip;
        audioSource.Play();
    }

    public void SetVolume(float volume) {
        audioSource.volume = volume;
    }

    public float GetVolume() {
        return audioSource.volume;
    }

    public void SwitchMusic() {
        isMusicOn = !isMusicOn;
        // The new state is saved before the audio is stopped or restarted.
        PlayerPrefs.SetInt(ENABLE_MUSIC, isMusicOn ? 1 : 0);
        if (!isMusicOn) {
            audioSource.Stop();
            return;
        }
        else {
            audioSource.loop = true;
            audioSource.clip = bg_menu;
            audioSource.Play();
        }
    }

    public void StopMusic() {
        audioSource.Stop();
    }

    #endregion Controller

    #region Properties

    public static MusicManager Instance
    {
        get { return instance; }
    }

    #endregion Properties
}
