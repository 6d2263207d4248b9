using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps the chosen game mode across scenes and loads scenes, telling listeners before each load.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance { get; private set; }

    public static event Action<string> OnBeforeLoadScene;

    public GameMode currentGameMode { get; private set; }

    /// <summary>
    /// The first instance becomes the singleton and survives scene loads. Any later copy destroys
    /// its whole GameObject.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void RequestToStartTheGame(GameMode gameMode)
    {
        currentGameMode = gameMode;
        LoadScene("Main", null);
    }

    /// <summary>
    /// Listeners hear of the load before the current scene goes; the callback runs once the new
    /// scene has loaded.
    /// </summary>
    public static void LoadScene(string scene, Action onLoaded)
    {
        if (OnBeforeLoadScene != null) OnBeforeLoadScene(scene);
        UnityAction<Scene, LoadSceneMode> handler = null;
        handler = (loadedScene, mode) =>
        {
            SceneManager.sceneLoaded -= handler;
            if (onLoaded != null) onLoaded();
        };
        SceneManager.sceneLoaded += handler;
        SceneManager.LoadScene(scene);
    }
}
