/*
 * Shows a health count on a UI text with an "x" prefix, so 3 is shown as "x3".
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class HealthUIPanelController : MonoBehaviour
{
    [SerializeField] private Text text;

    public void SetHealth(int count)
    {
        text.text = "x" + count;
    }
}
