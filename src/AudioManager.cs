using UnityEngine;

/// <summary>
/// Plays the game's music: the level's music from Initialize, the win or fail music when the level
/// ends.
/// </summary>
public class AudioManager : MonoBehaviour, IManager {

    [SerializeField]
    private AudioSource levelMusic;
    [SerializeField]
    private AudioSource winMusic;
    [SerializeField]
    private AudioSource failMusic;

    public void Initialize() {
        levelMusic.Play();
    }

    public void StopAllMusic() {
        levelMusic.Stop();
        winMusic.Stop();
        failMusic.Stop();
    }

    public void PLayWinMusic() {
        winMusic.Play();
    }

    public void PlayFailMusic() {
        failMusic.Play();
    }
}
