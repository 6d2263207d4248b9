/*
 * On Start, links the page indicator to the tutorial scroller, which sets up the dots and their
 * selection updates.
 */
using UnityEngine;

public class TutorialPanelScript : MonoBehaviour {
    [SerializeField] private TutorialScrollPanel tutorialScrollPanel;
    [SerializeField] private StepScrollerIndicatorScript stepScrollerIndicator;

    // Use this for initialization
    void Start() {
        stepScrollerIndicator.tutorialScrollPanel = tutorialScrollPanel;
    }

    public void OnClickRestorePurchase() {

    }
}
