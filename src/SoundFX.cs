/*
 * Plays sound effects and looping music through two AudioSources on one static instance, and holds
 * mute flags that are saved through SaveLoad. Before an instance exists the static calls play
 * nothing, and mute flags reach the sources only through the toggles.
 */
using UnityEngine;

public class SoundFX : MonoBehaviour {

    public static SoundFX instance = null;

    public AudioClip[] sounds;
    public AudioSource efxSource;
    public AudioSource musicSource;
    public static bool muteSfx;
    public static bool muteMusic;

    void Awake () {
        // Only the first instance is kept; later copies return without starting music.
        if (instance) {
            return;
        }
        instance = this;
        PlayMelo(4);
    }
    public static void Init() {
        if (SaveLoad.data != null) {
            // Flags are set to the opposite of the saved values so that the toggles below flip
            // them back and apply them. For example, a saved muteSfx of true becomes false, is
            // toggled back to true, and mutes efxSource.
            muteSfx = !SaveLoad.data.muteSfx;
            muteMusic = !SaveLoad.data.muteMusic;
            ToggleSfxMute();
            ToggleMusicMute();
        }
    }
    public static void PlaySound(int id) {
        if (instance == null) {
            return;
        }
        // One source is shared by all effects, so a new effect cuts off the one playing.
        instance.efxSource.clip = instance.sounds[id];
        instance.efxSource.Play();
    }
    public static void PlayMelo(int id) {
        if (instance == null) {
            return;
        }
        instance.musicSource.clip = instance.sounds[id];
        instance.musicSource.loop = true;
        instance.musicSource.volume = 0.3f;
        instance.musicSource.Play();
    }
    public static void ToggleSfxMute () {
        muteSfx = !muteSfx;

        if (instance) {
            instance.efxSource.mute = muteSfx;
        }
    }
    public static void ToggleMusicMute() {
        muteMusic = !muteMusic;
        if (instance) {
            instance.musicSource.mute = muteMusic;
        }
    }
}
