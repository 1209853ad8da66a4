using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the scenes through example/'s builders and reads what the player would see.</summary>
static class Play
{
    static Play()
    {
        Scenes.Register();
    }

    /// <summary>Loads a level from the saved prefs the test sets, and runs its first frame.</summary>
    public static void Level(int index, Action prefs = null)
    {
        Fresh(prefs);
        Host.LoadLevel(index);
        Host.Frame();
    }

    public static void Scene(Action build)
    {
        Fresh(null);
        Host.Build(build);
        Host.Frame();
    }

    static void Fresh(Action prefs)
    {
        PlayerPrefs.DeleteAll();
        prefs?.Invoke();
        Time.timeScale = 1;
        Host.Errors.Clear();
        MissionManager.currentSelectdMission = null;
        Race1.finished = Race2.finished = Race3.finished = Race4.finished = false;
        UnityEngine.Random.InitState(1);
    }

    public static GameManager Game(Action prefs = null)
    {
        Level(1, prefs);
        return Get<GameManager>("GameManager");
    }

    public static T Get<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static string Text(string name)
    {
        return Scenes.UI<Text>(name).text;
    }

    public static bool Shown(string name)
    {
        return Scenes.UI<GameObject>(name).activeSelf;
    }

    public static GameObject Spawn(GameObject prefab, Vector3 position)
    {
        return UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity) as GameObject;
    }

    /// <summary>Delivers a trigger contact with the other object's collider, as the engine does: none with an inactive one.</summary>
    public static void Touch(GameObject target, string message, GameObject other)
    {
        if (other.activeInHierarchy) target.SendMessage(message, other.GetComponent<Collider>());
    }

    public static void Hit(GameObject target, GameObject other)
    {
        target.SendMessage("OnCollisionEnter", new Collision(other));
    }

    /// <summary>A vehicle's trigger child, tagged "Vehicle".</summary>
    public static GameObject Trigger(GameObject vehicle)
    {
        return vehicle.transform.FindChild("Trigger").gameObject;
    }

    public static int Ads
    {
        get { return AdmobAd.Instance().interstitialsAsked; }
    }
}
