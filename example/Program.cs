// The start example: loads the Menu scene as the player does, opens the level page, taps a level
// button (argument, default 1), runs the Game scene for 5 seconds and quits. The game's log goes to
// the console.
using System;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static int Main(string[] args)
    {
        int level = args.Length > 0 ? int.Parse(args[0]) : 1;
        EngineHost.Reset();
        Scenes.Register();
        EngineHost.LoadScene("Menu");
        EngineHost.RunFrame();
        // The start menu's button opens the level page.
        EngineHost.Find("StartMenu").SetActive(false);
        EngineHost.Find("LevelsMenu").SetActive(true);
        EngineHost.RunFrame();

        // A tap reaches only an enabled Button; its OnClick calls MenuManager.LoadGame(level).
        GameObject button = EngineHost.Find("LevelButton" + level);
        if (button == null || !button.GetComponent<Button>().enabled)
        {
            Console.WriteLine("Level " + level + " is locked (or there is no such level).");
            EngineHost.Quit();
            return 1;
        }
        EngineHost.Find("MenuManager").GetComponent<MenuManager>().LoadGame(level);
        EngineHost.RunSeconds(5f);
        EngineHost.Quit();
        return 0;
    }
}
