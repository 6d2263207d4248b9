/*
 * Drives the in-game HUD from LevelManager's static change events and forwards button clicks to
 * LevelManager, the shared shop panel and its own listeners. It subscribes while enabled and
 * unsubscribes on disable, so a hidden or destroyed panel is not called. Start then pulls the
 * current health, hold, timer and score once, so the texts are filled before the first change
 * arrives.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game HUD: tap to start, pause and resume, the shop, and the run's lives, holds, timer
/// and score.
/// </summary>
public class GamePlayPanelScript : UIScreen
{
    [SerializeField] private GameObject tabToStartGO;
    [SerializeField] private HealthUIPanelController healthUIPanel;
    [SerializeField] private Text holdTxt;
    [SerializeField] private Text timerTxt;
    [SerializeField] private Text scoreTxt;

    public event Action OnClickTabToStart;
    public event Action<InAppProduct> OnProductPurchased;

    void OnEnable()
    {
        LevelManager.OnHealthChanged += OnHealthChanged;
        LevelManager.OnHoldChanged += OnHoldChanged;
        LevelManager.OnTimerChanged += OnTimerChanged;
        LevelManager.OnScoreChanged += OnScoreChanged;
        // Relies on SharedUIManager.instance and its shop panel already existing when this panel
        // enables.
        SharedUIManager.instance.shopPanelScript.OnProductPurchased += ProductPurchased;
    }

    void OnDisable()
    {
        LevelManager.OnHealthChanged -= OnHealthChanged;
        LevelManager.OnHoldChanged -= OnHoldChanged;
        LevelManager.OnTimerChanged -= OnTimerChanged;
        LevelManager.OnScoreChanged -= OnScoreChanged;
        SharedUIManager.instance.shopPanelScript.OnProductPurchased -= ProductPurchased;
    }

    /// <summary>
    /// Starts from the run's values; lives show only in NORMAL mode and the timer only in TIMER.
    /// </summary>
    void Start()
    {
        var levelManager = LevelManager.instance;
        // In TIMER mode the lives panel is hidden and the timer is shown; in NORMAL mode it is the
        // reverse.
        healthUIPanel.gameObject.SetActive(levelManager.currentGameMode == GameMode.NORMAL);
        timerTxt.gameObject.SetActive(levelManager.currentGameMode == GameMode.TIMER);
        OnHealthChanged(levelManager.health);
        OnHoldChanged(levelManager.hold);
        OnTimerChanged(levelManager.timer);
        OnScoreChanged(levelManager.currentScore);
    }

    public void OnClickTabToStartButton()
    {
        // The button is hidden before listeners hear of the tap.
        tabToStartGO.SetActive(false);
        if (OnClickTabToStart != null) OnClickTabToStart();
    }

    public void OnClickPauseButton()
    {
        LevelManager.instance.PauseTheGame();
    }

    public void OnClickResumeButton()
    {
        LevelManager.instance.ResumeGame();
    }

    public void OnClickShopButton()
    {
        SharedUIManager.instance.Activate(SharedUIManager.instance.shopPanelScript);
    }

    private void ProductPurchased(InAppProduct product)
    {
        if (OnProductPurchased != null) OnProductPurchased(product);
    }

    private void OnHealthChanged(int health)
    {
        healthUIPanel.SetHealth(health);
    }

    private void OnHoldChanged(int hold)
    {
        holdTxt.text = hold.ToString();
    }

    /// <summary>
    /// Whole seconds left, rounded up.
    /// </summary>
    private void OnTimerChanged(float timer)
    {
        // A timer of 4.2 shows "5" and 0 shows "0".
        timerTxt.text = Math.Ceiling(timer).ToString();
    }

    private void OnScoreChanged(int score)
    {
        scoreTxt.text = score.ToString();
    }
}
