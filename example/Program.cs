// The start: loads the menu scene, as the engine does at launch, then reads one command a line from
// standard input until quit or the input's end (the README lists the commands).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        PlayerPrefs.UseFile(System.IO.Path.Combine(AppContext.BaseDirectory, "prefs.txt"));
        SceneManager.LoadScene(0);
        Engine.Frame();
        Engine.Broadcast("OnApplicationFocus", true);
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            Scenes.Command(line);
        }
    }
}
