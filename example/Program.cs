// Starts the game on the engine stand-in: the title, then a short visit of the city through the
// calls the HUD's buttons make, printing what the HUD shows after each.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main()
    {
        Scenes.Register();
        Host.LoadLevel(0);
        Host.Run(0.1f);
        Console.WriteLine("Title money: " + Scenes.UI<Text>("moneyText").text);

        GameObject.Find("Title").GetComponent<Title>().Play();
        Host.Run(1);
        GameManager game = GameObject.Find("GameManager").GetComponent<GameManager>();
        Show("Game start");

        game.BuyCar(1);
        Host.Run(0.1f);
        Show("BuyCar (20000)");
        game.UnPause();

        game.BuyPistolAmmo(50);
        Host.Run(0.1f);
        Show("BuyPistolAmmo (50)");

        game.SaveProgress(20);
        Host.Run(1);
        Show("SaveProgress (20)");
        Host.Run(5);
        Show("Saved");
        return Host.Errors.Count == 0 ? 0 : 1;
    }

    static void Show(string step)
    {
        Console.WriteLine(string.Format("{0}: money {1}, ammo {2}, grenades {3}, health \"{4}\", armour \"{5}\", saving \"{6}\", money panel {7}, time scale {8}",
            step, Scenes.UI<Text>("moneyText").text, Scenes.UI<Text>("ammoText").text, Scenes.UI<Text>("grenadeText").text,
            Scenes.UI<Text>("HealthText").text, Scenes.UI<Text>("ArmourText").text, Scenes.UI<Text>("savingText").text,
            Scenes.UI<GameObject>("moneyPanel").activeSelf ? "open" : "closed", Time.timeScale));
    }
}
