/*
 * Keeps one persistent sound-effect player across scenes: the first instance to wake is kept, and
 * later duplicates remove their component. Clips play as one-shots on the attached AudioSource
 * only while the saved enable_sound setting is on. SwitchSound flips that setting and stores it.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    #region Properties

    const string ENABLE_SOUND = "enable_sound";

    public AudioClip click_button, enemy_bullet, enemy_die, absorb_gold_gem, absorb_item, player_bullet;
    public AudioClip player_die;
    AudioSource audioSource;

    bool isSoundOn;
    public bool IsSoundOn { get { return isSoundOn; } }

    #endregion Properties

    #region Config

    static SoundManager instance;

    SoundManager() {}

    #endregion Config

    #region Init

    void Awake() {
        if ( instance == null ) {
            instance = this;
            DontDestroyOnLoad( this );
        } else {
            // Destroy(this) removes only this component, not its GameObject; the return skips the
            // AudioSource lookup and the settings read.
            Destroy( this );
            return;
        }
        audioSource = GetComponent <AudioSource>();
        // The setting defaults to on when no value is stored.
        isSoundOn = PlayerPrefs.GetInt( ENABLE_SOUND, 1 ) == 1;
    }

    #endregion Init

    #region Controller

    /// <summary>
    /// When sound is off the clip is dropped, not queued.
    /// </summary>
    public void PlaySound( AudioClip soundClip ) {
        if ( isSoundOn ) {
            audioSource.PlayOneShot( soundClip );
        }
    }

    public void SetVolume( float volume ) {
        audioSource.volume = volume;
    }

    public float GetVolume() {
        return audioSource.volume;
    }

    /// <summary>
    /// Turning sound off stops nothing already playing; it only blocks later PlaySound calls.
    /// </summary>
    public void SwitchSound() {
        isSoundOn = !isSoundOn;
        PlayerPrefs.SetInt( ENABLE_SOUND, isSoundOn ? 1 : 0 );
    }

    #endregion Controller

    #region Properties

    public static SoundManager Instance
    {
        get { return instance; }
    }

    #endregion Properties
}
