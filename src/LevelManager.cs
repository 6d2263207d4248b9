/*
 * Acts as the hub of a running level. It reads the game mode from GameManager and sets the
 * starting holds, lives or countdown. It turns collision, input and UI events into score, block
 * mode, health and hold changes, and each property setter broadcasts through a static event.
 * Player speed is controlled here: zero until the start tap, zero during a hold or a pause, and
 * restored afterwards. Update ends the game when a NORMAL score goes negative or the TIMER
 * countdown runs out. GameOver saves the score and notifies listeners such as MainSceneUIManager.
 */
using System;
using MyGame;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. Other scripts such as LevelBlockManager and PlayerScore reach the level
    /// through this field.
    /// </summary>
    public  static LevelManager instance;

    [SerializeField]
    private LevelBlockManager levelBlockManager;

    [SerializeField]
    private InputController inputController;

    [SerializeField]
    private GameCollisionHandler _collisionHandler;

    [SerializeField]
    private Player player;

    /// <summary>
    /// Keeps the state from before the latest change so that ResumeGame can return to it.
    /// </summary>
    private State lastGameState = State.WAITING;
    private State _currentGameState;
    private BlockMode _currentMode;
    private int _score;
    private int _health;
    private float lastPlayerSpeed;
    private int _hold;
    private float _timer;

    public static event Action OnGameDestroy;
    public static event Action OnGameOver;
    public static event Action OnGameStart;
    public static event Action OnGamePause;
    public static event Action OnGameResume;
    public static event Action<BlockMode> OnChangeMode;
    public static event Action<int> OnScoreChanged;
    public static event Action<int> OnHealthChanged;
    public static event Action<int> OnHoldChanged;
    public static event Action<float> OnTimerChanged;

    public static event Action<IReward> OnGetReward;

    public int currentScore
    {
        get { return _score; }
        set
        {
            // Listeners are notified only when the score actually changes; health, timer and block
            // mode follow the same rule.
            if (value != _score)
            {
                _score = value;
                if (OnScoreChanged != null)
                {
                    OnScoreChanged(_score);
                }
            }
        }
    }

    public GameMode currentGameMode { get; private set; }

    public State currentGameState
    {
        get { return _currentGameState; }
        private set
        {
            // Every assignment shifts the old value into lastGameState, even when the new state is
            // the same as the old one.
            lastGameState = _currentGameState;
            _currentGameState = value;
        }
    }

    public int health
    {
        get { return _health; }
        set
        {
            if (_health != value)
            {
                _health = value;
                if (OnHealthChanged != null)
                {
                    OnHealthChanged(value);
                }
            }
        }
    }

    public int hold
    {
        get { return _hold; }
        set
        {
            if (_hold != value)
            {
                // Unlike the other setters, this one notifies listeners before _hold is updated,
                // so reading hold inside a handler still gives the old count.
                if (OnHoldChanged != null)
                {
                    OnHoldChanged(value);
                }
                _hold = value;
            }
        }
    }

    public float timer
    {
        get { return _timer; }
        private set
        {
            if (_timer != value)
            {
                _timer = value;
                if (OnTimerChanged != null)
                {
                    OnTimerChanged(_timer);
                }
            }
        }
    }

    public BlockMode currentBlockMode
    {
        get { return _currentMode; }
        set
        {
            if (_currentMode != value)
            {
                _currentMode = value;
                if (OnChangeMode != null)
                {
                    OnChangeMode(_currentMode);
                }
            }
        }
    }

    public bool isGameOver { get; private set; }

    void Awake()
    {
        // instance and the block manager's back reference are set first, so other scripts can
        // reach this level from their own Update.
        instance = this;
        levelBlockManager.levelManager = this;
        // Every level starts with 4 holds. NORMAL games also get 3 lives, and TIMER games get 120
        // seconds (2 × 60).
        hold = 4;
        currentGameMode = GameManager.instance.currentGameMode;
        // The player stays still and input stays off until the start tap.
        player.controller.speed = 0f;
        inputController.active = false;
        currentGameState = State.WAITING;
        switch (currentGameMode)
        {
            case GameMode.NORMAL:
                health = 3;
                break;
            case GameMode.TIMER:
                timer = 2f * 60f;
                break;
        }
    }

    void Start()
    {
    }

    void OnEnable()
    {
        GameCollisionHandler.OnBlockTriggered += OnBlockTrigged;
        GameCollisionHandler.OnRewardTriggered += OnRewardTrigged;
        InputController.OnDoubleTouch += OnDoubleTouch;
        GameManager.OnBeforeLoadScene += OnBeforeLoadScene;
        // The UI manager may wake after this one. In that case the two handlers are attached
        // through LateCall, using a check that MainSceneUIManager.instance exists.
        if (MainSceneUIManager.instance != null)
        {
            MainSceneUIManager.instance.gamePlayPanelScript.OnClickTabToStart += OnClickTabToStart;
            MainSceneUIManager.instance.gamePlayPanelScript.OnProductPurchased += OnProductPurchased;
        }
        else
        {
            LateCall.Create()
                .Call(() => MainSceneUIManager.instance != null,
                    () =>
                    {
                        MainSceneUIManager.instance.gamePlayPanelScript.OnClickTabToStart += OnClickTabToStart;
                        MainSceneUIManager.instance.gamePlayPanelScript.OnProductPurchased += OnProductPurchased;
                    });
        }
    }

    private void OnProductPurchased(InAppProduct product)
    {
        switch (product.productType)
        {
            case ProductType.HOLD:
                // Purchases add to the current counts, and the property setters broadcast the new
                // totals.
                hold += ((HoldProduct) product).holds;
                break;
            case ProductType.LIFE:
                health += ((LifeProduct)product).lifes;
                break;
        }
    }

    private void OnBeforeLoadScene(string scene)
    {
        if (OnGameDestroy != null)
        {
            OnGameDestroy();
        }
    }

    void OnClickTabToStart()
    {
        // The start tap is what sets the player moving and turns input on.
        player.controller.speed = Player.START_SPEED;
        inputController.active = true;
        if (OnGameStart != null)
        {
            OnGameStart();
        }
        currentGameState = State.PLAYING;
    }

    void OnDisable()
    {
        GameCollisionHandler.OnBlockTriggered -= OnBlockTrigged;
        GameCollisionHandler.OnRewardTriggered -= OnRewardTrigged;
        InputController.OnDoubleTouch -= OnDoubleTouch;
        GameManager.OnBeforeLoadScene -= OnBeforeLoadScene;
        if (MainSceneUIManager.instance != null)
        {
            MainSceneUIManager.instance.gamePlayPanelScript.OnClickTabToStart -= OnClickTabToStart;
            MainSceneUIManager.instance.gamePlayPanelScript.OnProductPurchased -= OnProductPurchased;
        }
    }

    void OnDestroy()
    {
        // A hold still pressed when the manager goes must not call back into it on release.
        InputController.OnTouchUp -= OnTouchUp;
    }

    void OnDoubleTouch()
    {
        // A double touch with no holds left does nothing. Otherwise one hold is spent and the
        // player stops until release, so 4 holds allow four stops.
        if (hold <= 0) return;

        hold = hold - 1;
        
        // OnTouchUp is subscribed only for this one hold. On release it removes itself and
        // restores the speed saved here.
        InputController.OnTouchUp += OnTouchUp;
        lastPlayerSpeed = player.controller.speed;
        player.controller.speed = 0f;
    }

    void OnTouchUp()
    {
        InputController.OnTouchUp -= OnTouchUp;
        player.controller.speed = lastPlayerSpeed;
    }

    void OnRewardTrigged(IReward reward, Collider2D collider)
    {
        switch (reward.GetRewardType())
        {
            case RewardType.MINUS:
                // Cancelling first restarts the countdown, so a second mode reward replaces the
                // pending return instead of adding another. Random.Range with int arguments
                // excludes the upper bound, so this gives 10 to 14 seconds, and the PLUS case
                // always gives exactly 10.
                CancelInvoke("ReturnToNormalMode");
                currentBlockMode = BlockMode.MINUS;
                Invoke("ReturnToNormalMode", UnityEngine.Random.Range(10, 15));
                break;
            case RewardType.PLUS:
                CancelInvoke("ReturnToNormalMode");
                currentBlockMode = BlockMode.PLUS;
                Invoke("ReturnToNormalMode", UnityEngine.Random.Range(10, 11));
                break;
            case RewardType.DIE:
                // Each DIE reward costs one life, and the game ends only when the count lands
                // exactly on 0.
                health--;
                if (health == 0)
                {
                    GameOver();
                }
                break;
        }
        // Listeners hear about every reward type, after the level has already reacted to it.
        if (OnGetReward != null)
        {
            OnGetReward(reward);
        }
        reward.used = true;
    }

    void ReturnToNormalMode()
    {
        currentBlockMode = BlockMode.NORMAL;
    }

    void OnBlockTrigged(Block block, Collider2D collider)
    {
        // Block values are added as they are, so a negative value lowers the score. In NORMAL
        // mode, Update resets a total below zero to 0 and ends the game.
        currentScore += block.value;
        block.used = true;
    }



    void Update()
    {
        // Only PLAYING does any work. GAME_OVER, WAITING and PAUSED leave everything alone, so the
        // countdown is frozen while paused.
        switch (currentGameState)
        {
            case State.GAME_OVER:
                break;
            case State.PLAYING:
                switch (currentGameMode)
                {
                    case GameMode.NORMAL:
                        if (currentScore < 0)
                        {
                            currentScore = 0;
                            GameOver();
                        }
                        break;
                    case GameMode.TIMER:
                        // The unclamped value decides game over, while the displayed timer never
                        // drops below 0. With 0.01 s left and a 0.02 s frame, preValue is -0.01,
                        // the timer shows 0 and the game ends.
                        var preValue = timer - Time.deltaTime;
                        timer = Mathf.Clamp(preValue, 0f, float.PositiveInfinity);
                        if (preValue <= 0f)
                        {
                            GameOver();
                        }
                        break;
                }
                
                break;
            case State.WAITING:
                break;
        }
    }

    void GameOver()
    {

        // Stops the player, saves the score for this mode through PrefManager, turns input off and
        // cancels any pending return to NORMAL mode, all before notifying listeners.
        currentGameState = State.GAME_OVER;
        player.controller.speed = 0f;
        PrefManager.CheckAndSaveTheScore(currentScore, currentGameMode);
        inputController.active = false;
        CancelInvoke("ReturnToNormalMode");
        if (OnGameOver != null)
        {
            OnGameOver();
        }
    }

    public void PauseTheGame()
    {
        // Speed is zeroed only when pausing from PLAYING, but the state becomes PAUSED either way.
        if (currentGameState == State.PLAYING)
        {
            player.controller.speed = 0f;
        }
        currentGameState = State.PAUSED;
        if (OnGamePause != null)
        {
            OnGamePause();
        }
    }

    public void ResumeGame()
    {
        // Returns to the state held before pausing. Only a return to PLAYING restarts the player,
        // and it restarts at START_SPEED rather than at any earlier speed.
        currentGameState = lastGameState;
        if (currentGameState == State.PLAYING)
        {
            player.controller.speed = Player.START_SPEED;
        }

        if (OnGameResume != null)
        {
            OnGameResume();
        }
    }

    void OnRestartButtonClicked()
    {
    }

    public enum State
    {
        GAME_OVER,
        WAITING,
        PLAYING,
        PAUSED
    }

}
