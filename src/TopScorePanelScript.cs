using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TopScorePanelScript : UIScreen, IUIInit<TopScorePanelScript.ViewModel> {
    [SerializeField] private Text currentScoreTxt;
    [SerializeField] private Text timeAttackLabel;
    [SerializeField] private TopScoreTilePanelScript[] topScoreTilePanels;
    [SerializeField] private GameObject tryAgainButtonGO;
    /// <summary>
    /// Throws when there are more scores than tile panels. Panels beyond the score count are
    /// hidden.
    /// </summary>
    public void Init(ViewModel tile, Action Callback = null) {

        if (topScoreTilePanels.Length < tile.topScoreList.Count) {
            throw new Exception("The TopScore tiles is not Enough.Please add some");
        }

        // The current score line is shown only when hasCurrentScore is set.
        currentScoreTxt.gameObject.SetActive(tile.hasCurrentScore);
        if (tile.hasCurrentScore) {
            currentScoreTxt.text = "Score : " + tile.currentScore;
        }

        for (int a = 0; a < topScoreTilePanels.Length; a++) {
            topScoreTilePanels[a].gameObject.SetActive((a < tile.topScoreList.Count));

            if (a < tile.topScoreList.Count) {
                // Every row whose score equals the current score is marked, so tied scores
                // highlight several rows.
                topScoreTilePanels[a].Init(new TopScoreTilePanelScript.ViewModel() {
                    isMarked = tile.hasCurrentScore && tile.currentScore == tile.topScoreList[a].score,
                    topScoreAndDate = tile.topScoreList[a]
                });
            }
        }
        // The time attack label appears only in TIMER mode. The try-again button appears only
        // after a just-played score.
        timeAttackLabel.gameObject.SetActive(tile.gameMode == GameMode.TIMER);
        tryAgainButtonGO.SetActive(tile.hasCurrentScore);
        gameObject.SetActive(true);

    }

    public void OnClickMainMenuButton() {
        // The panel hides in the load callback, so it stays visible until the scene has loaded.
        GameManager.LoadScene("MainMenu", () => {
            Debug.Log("OnSceneLoaded");
            gameObject.SetActive(false);
        });
    }

    public void OnClickTryAgainButton() {
        GameManager.LoadScene("Main", () => {
            Debug.Log("OnSceneLoaded");
            gameObject.SetActive(false);
        });
    }

    public struct ViewModel {
        /// <summary>
        /// Only hasCurrentScore is set here. topScoreList stays null until assigned, and Init reads
        /// its Count.
        /// </summary>
        public ViewModel(bool hasCurrentScore) : this() {
            this.hasCurrentScore = hasCurrentScore;
        }
        public bool hasCurrentScore { get; set; }
        public int currentScore { get; set; }
        public List<TopScoreAndDate> topScoreList;
        public GameMode gameMode;
    }
}
