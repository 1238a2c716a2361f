using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Publishes the manager components on this object as statics and initializes them in a fixed
/// order.
/// </summary>
public class Managers : MonoBehaviour {

    /// <summary>
    /// Static property to provide access to Persistent Data Manager
    /// </summary>
    public static DataManager Data;

    /// <summary>
    /// Static property to provide access to Player Manager
    /// </summary>
    public static PlayerManager Player;

    /// <summary>
    /// Static property to provide access to PauseManager Manager
    /// </summary>
    public static TimeManager PauseManager;

    /// <summary>
    /// Static property to provide access to Audio Manager
    /// </summary>
    public static AudioManager Audio;

    /// <summary>
    /// Static property to provide access to Mission Manager
    /// </summary>
    public static MissionManager Missions;

    /// <summary>
    /// Static property to provide access to Game Manager
    /// </summary>
    public static GameManager Game;

    /// <summary>
    /// Static property to provide access to Bot Manager
    /// </summary>
    public static BotController Bots;

    /// <summary>
    /// TextManager provides access to game texts
    /// </summary>
    public static TextManager Text;

    /// <summary>
    /// the list of all managers
    /// </summary>
    private List<IManager> startUpSequence;

    // Call Awake() on Managers class instance before anything else
    void Awake() {
        // Every manager must sit on this same GameObject. A missing one is null here and throws
        // when Initialize is called below.
        PauseManager    = GetComponent<TimeManager>();
        Data            = GetComponent<DataManager>();
        Audio           = GetComponent<AudioManager>();
        Player          = GetComponent<PlayerManager>();
        Missions        = GetComponent<MissionManager>();
        Game            = GetComponent<GameManager>();
        Bots            = GetComponent<BotController>();
        Text            = GetComponent<TextManager>();

        // line order is important!
        // TimerManager needs to be initialized before any other managers.
        // Audio Manager requires all the characters to be instantiate, so it comes last
        startUpSequence = new List<IManager>();
        startUpSequence.Add(PauseManager);
        startUpSequence.Add(Data);
        startUpSequence.Add(Game);
        startUpSequence.Add(Player);
        startUpSequence.Add(Missions);
        startUpSequence.Add(Bots);
        startUpSequence.Add(Text);
        startUpSequence.Add(Audio);

        // This runs during Awake, so other scripts' Start can use initialized managers. Their
        // Awake may run earlier and must not use them.
        foreach (IManager manager in startUpSequence) {
            manager.Initialize();
        }
    }
}
