/*
 * Fills and shows the top score screen from a ViewModel: the current score line, one tile per
 * stored score, the time attack label and the try again button. Its two buttons load the main menu
 * or game scene and hide the panel when loading calls back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TopScorePanelScript : UIScreen, IUIInit<TopScorePanelScript.ViewModel> {
    [SerializeField] private Text currentScoreTxt;
    [SerializeField] private Text timeAttackLabel;
    [SerializeField] private TopScoreTilePanelScript[] topScoreTilePanels;
    [SerializeField] private GameObject tryAgainButtonGO;
    public void Init(ViewModel viewModel, Action Callback = null) {

        // topScoreList must be set, since a default ViewModel leaves it null, and it must not have
        // more entries than there are tiles.
        if (topScoreTilePanels.Length < viewModel.topScoreList.Count) {
            throw new Exception("The TopScore tiles is not Enough.Please add some");
        }

        currentScoreTxt.gameObject.SetActive(viewModel.hasCurrentScore);
        if (viewModel.hasCurrentScore) {
            currentScoreTxt.text = "Score : " + viewModel.currentScore;
        }

        for (int a = 0; a < topScoreTilePanels.Length; a++) {
            topScoreTilePanels[a].gameObject.SetActive((a < viewModel.topScoreList.Count));

            if (a < viewModel.topScoreList.Count) {
                // A tile is marked when its score equals the current score, so every tie is
                // marked: a current score of 50 with the list 80, 50, 50 marks tiles 1 and 2.
                topScoreTilePanels[a].Init(new TopScoreTilePanelScript.ViewModel() {
                    isMarked = viewModel.hasCurrentScore && viewModel.currentScore == viewModel.topScoreList[a].score,
                    topScoreAndDate = viewModel.topScoreList[a]
                });
            }
        }
        timeAttackLabel.gameObject.SetActive(viewModel.gameMode == GameMode.TIMER);
        // The try again button only shows when there is a current score.
        tryAgainButtonGO.SetActive(viewModel.hasCurrentScore);
        gameObject.SetActive(true);

    }

    public void OnClickMainMenuButton() {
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
        /// Chaining to this() zeroes every field, so currentScore is 0 and topScoreList is null
        /// until they are set.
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
