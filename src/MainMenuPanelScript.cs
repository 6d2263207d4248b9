/*
 * Handles the main menu buttons: starting NORMAL or TIMER games through GameManager, showing
 * NORMAL top scores, opening the app's store listing, recording a premium purchase and toggling
 * sound. RefreshUis runs on enable and after a purchase. It syncs the sound icon with the stored
 * setting and hides the premium button once premium is owned.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class MainMenuPanelScript : MonoBehaviour
{
    [SerializeField]
    private Sprite[] soundNonSoundSprites;

    [SerializeField]
    private Image soundBtnImg;

    [SerializeField]
    private GameObject premiumBtnGO;

    bool _isSound;

    private bool isSound
    {
        get { return _isSound; }
        set
        {
            _isSound = value;
            // Index 0 is the sound-on sprite and index 1 is the muted sprite.
            soundBtnImg.sprite = _isSound ? soundNonSoundSprites[0] : soundNonSoundSprites[1];
        }
    }
    
    void OnEnable()
    {
        RefreshUis();

    }

    void OnDisable()
    {
    }


    
    public void OnClickPlayNow()
    {
        GameManager.instance.RequestToStartTheGame(GameMode.NORMAL);
    }

    public void OnClickTimeAttack()
    {
        GameManager.instance.RequestToStartTheGame(GameMode.TIMER);
    }

    public void OnClickHighScore()
    {
        SharedUIManager.instance.topScorePanelScript.Init(new TopScorePanelScript.ViewModel(false)
        {
            gameMode = GameMode.NORMAL,
            topScoreList =  new List<TopScoreAndDate>(PrefManager.GetTopScores(GameMode.NORMAL))
        });
    }


    public void OnInAppPurchaseComplete()
    {
        PrefManager.SetHasPremium(true);
        RefreshUis();
    }

    public void OnClickRatingButton()
    {
        Application.OpenURL(string.Concat(@"market://details?id=", Application.identifier));
    }

    public void OnClickSoundButton()
    {
        // The icon flips at once. The stored setting is then flipped and read back, so the icon
        // ends up matching what PrefManager holds.
        isSound = !isSound;
        PrefManager.SetSound(!PrefManager.IsSound());
        isSound = PrefManager.IsSound();
    }

    private void RefreshUis()
    {
        isSound = PrefManager.IsSound();
        premiumBtnGO.SetActive(!PrefManager.HasPremiumVersion());
    }

}
