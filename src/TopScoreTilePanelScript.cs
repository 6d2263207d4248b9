using System;
using UnityEngine;
using UnityEngine.UI;

public class TopScoreTilePanelScript : UIScreen, IUIInit<TopScoreTilePanelScript.ViewModel> {
    [SerializeField] private Font[] normalAndHighlightFonts;
    [SerializeField] private Text scoreTxt;
    [SerializeField] private Text dateTxt;
    [SerializeField] private Color[] normalAndHighLightScoreColor;
    [SerializeField] private Color[] normalAndHighLightDateColor;
    /// <summary>
    /// Each paired array holds the normal entry at index 0 and the highlight at index 1. isMarked
    /// selects index 1, so all three arrays need two entries.
    /// </summary>
    public void Init(ViewModel tile, Action Callback = null) {
        scoreTxt.text = tile.topScoreAndDate.score.ToString();
        // Day, month, then four-digit year.
        dateTxt.text = tile.topScoreAndDate.date.ToString("dd/MM/yyyy");
        scoreTxt.font = tile.isMarked ? normalAndHighlightFonts[1] : normalAndHighlightFonts[0];
        dateTxt.font = tile.isMarked ? normalAndHighlightFonts[1] : normalAndHighlightFonts[0];

        scoreTxt.color = tile.isMarked ? normalAndHighLightScoreColor[1] : normalAndHighLightScoreColor[0];
        dateTxt.color = tile.isMarked ? normalAndHighLightDateColor[1] : normalAndHighLightDateColor[0];
    }

    public struct ViewModel {
        public TopScoreAndDate topScoreAndDate { get; set; }
        public bool isMarked { get; set; }
    }
}
