/*
 * Shows one top score entry with its date, switching to the highlight font and colors when the
 * entry is marked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TopScoreTilePanelScript : UIScreen, IUIInit<TopScoreTilePanelScript.ViewModel> {
    [SerializeField] private Font[] normalAndHighlightFonts;
    [SerializeField] private Text scoreTxt;
    [SerializeField] private Text dateTxt;
    [SerializeField] private Color[] normalAndHighLightScoreColor;
    [SerializeField] private Color[] normalAndHighLightDateColor;
    public void Init(ViewModel viewModel, Action Callback = null) {
        scoreTxt.text = viewModel.topScoreAndDate.score.ToString();
        // The slash in this custom format is replaced by the current culture's date separator.
        dateTxt.text = viewModel.topScoreAndDate.date.ToString("dd/MM/yyyy");
        // Each paired array holds the normal style at index 0 and the highlight at index 1, so all
        // three arrays need two entries.
        scoreTxt.font = viewModel.isMarked ? normalAndHighlightFonts[1] : normalAndHighlightFonts[0];
        dateTxt.font = viewModel.isMarked ? normalAndHighlightFonts[1] : normalAndHighlightFonts[0];

        scoreTxt.color = viewModel.isMarked ? normalAndHighLightScoreColor[1] : normalAndHighLightScoreColor[0];
        dateTxt.color = viewModel.isMarked ? normalAndHighLightDateColor[1] : normalAndHighLightDateColor[0];
    }

    public struct ViewModel {
        public TopScoreAndDate topScoreAndDate { get; set; }
        public bool isMarked { get; set; }
    }
}
