/*
 * Plays AudioManager's button click sound each time the attached button is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class PlaySoundForClick : UnityEngine.MonoBehaviour
,IPointerClickHandler
{
    public void OnPointerClick (PointerEventData eventData)
    {
        AudioManager.instance.PlayButtonClickSound();
    }
}
