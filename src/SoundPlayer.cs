using UnityEngine;

/// <summary>
/// Needs an AudioSource on the same GameObject, fetched in Start.
/// </summary>
public class SoundPlayer : MonoBehaviour
{
    public AudioClip[] comboSounds;
    public AudioClip[] bumpSounds;
    public AudioClip failSound;
    AudioSource source;

    void Start()
    {
        source = GetComponent<AudioSource>();
    }

    public void PlayBumpSound()
    {
        float randomValue = UnityEngine.Random.value;

        // Chooses between the first two bump clips with even odds, so bumpSounds needs at least
        // two entries.
        if (randomValue < 0.5f) {
            this.source.clip = this.bumpSounds[0];
        } else {
            this.source.clip = this.bumpSounds[1];
        }

        // The clip is assigned even when sound is off. Only playback is skipped.
        if (GameManager.settingsSoundOn) { // If sounds are set to on, play this sound
            this.source.Play();
        }
    }

    public void PlayComboSound()
    {
        // Combos beyond the last clip reuse it. Example: 3 clips and combo 7 give index 2.
        int comboIndice = Mathf.Clamp(GameManager.combo, 0, this.comboSounds.Length-1);

        this.source.clip = this.comboSounds[comboIndice];

        if (GameManager.settingsSoundOn) { // If sounds are set to on, play this sound
            this.source.Play();
        }
    }

    public void PlayFailSound()
    {
        this.source.clip = this.failSound;

        if (GameManager.settingsSoundOn) { // If sounds are set to on, play this sound
            this.source.Play();
        }
    }
}
