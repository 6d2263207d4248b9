/*
 * Exposes the main scene's game-over and gameplay panels through a static instance. On game over
 * it opens the shared top-score panel with this run's mode, score and saved top scores.
 */
using UnityEngine;

public class MainSceneUIManager : MonoBehaviour
{
    public static MainSceneUIManager instance;

    [SerializeField]
    private GameOverPanelScript _gameOverPanelScript;

    [SerializeField]
    private GamePlayPanelScript _gamePlayPanelScript;

    public GameOverPanelScript gameOverPanelScript
    {
        get { return _gameOverPanelScript; }
    }

    public GamePlayPanelScript gamePlayPanelScript
    {
        get { return _gamePlayPanelScript; }
    }

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        LevelManager.OnGameOver += OnGameOver;
    }

    void OnDisable()
    {
        LevelManager.OnGameOver -= OnGameOver;
    }

    private void OnGameOver()
    {
        // LevelManager hands the score to PrefManager before raising OnGameOver, so the top scores
        // are read afterwards.
        SharedUIManager.instance.topScorePanelScript.Init(new TopScorePanelScript.ViewModel()
        {
            gameMode = LevelManager.instance.currentGameMode,
            hasCurrentScore = true,
            currentScore = LevelManager.instance.currentScore,
            topScoreList = new System.Collections.Generic.List<TopScoreAndDate>(PrefManager.GetTopScores(LevelManager.instance.currentGameMode))
        });
    }
}
