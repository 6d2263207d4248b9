/*
 * Draws page dots for a tutorial scroller. Once linked to a TutorialScrollPanel it shows one image
 * per tile and swaps sprites whenever that panel's selection changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class StepScrollerIndicatorScript : MonoBehaviour {
    [SerializeField] private Image[] images;
    [SerializeField] Sprite[] selectionAndNonSelectionSprites;

    private TutorialScrollPanel _tutorialScrollPanel;
    public TutorialScrollPanel tutorialScrollPanel {
        get { return _tutorialScrollPanel; }

        set {
            // Moving to a new panel first unsubscribes from the old one, so its selection changes
            // stop updating these dots. Assigning the same panel again does nothing.
            if (_tutorialScrollPanel != value) {

                if (_tutorialScrollPanel != null) {
                    _tutorialScrollPanel.OnChangeSelection -= OnChangeSelection;
                }

                _tutorialScrollPanel = value;

                if (_tutorialScrollPanel != null) {

                    _tutorialScrollPanel.OnChangeSelection += OnChangeSelection;

                    // There must be at least as many images as tiles; the extra images are hidden.
                    if (images.Length < _tutorialScrollPanel.tiles.Length) {
                        throw new Exception("Not Enough Indicators Found Please add some");
                    }

                    for (int a = 0; a < images.Length; a++) {
                        images[a].gameObject.SetActive(a < _tutorialScrollPanel.tiles.Length);
                    }
                    SetSelectionIndex(tutorialScrollPanel.selectionIndex);
                }
            }
        }
    }

    private void OnChangeSelection(int selectionIndex) {
        SetSelectionIndex(selectionIndex);
    }

    private void SetSelectionIndex(int index) {
        for (int a = 0; a < tutorialScrollPanel.tiles.Length; a++) {
            // Sprite 0 marks the selected tile and sprite 1 marks all the others.
            images[a].sprite = (index == a) ? selectionAndNonSelectionSprites[0] : selectionAndNonSelectionSprites[1];
        }
    }
}
