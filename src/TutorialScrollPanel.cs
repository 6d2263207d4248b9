/*
 * Pages a horizontal ScrollRect one tile at a time and reports the current page. Update times each
 * press and release of mouse button 0: a fast horizontal swipe goes to the neighbouring page, and
 * a slower release snaps to the nearest page. Both paths run the AutoPositioning coroutine, which
 * eases the content to its target and updates selectionIndex, while a new press stops any running
 * snap.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Linq;

public class TutorialScrollPanel : MonoBehaviour, IBeginDragHandler, IEndDragHandler {

    /// <summary>
    /// Threshold in screen pixels per second of horizontal travel between press and release: 600 px
    /// in 0.3 s gives 2000, which counts as a swipe.
    /// </summary>
    public const float MIN_RATE_THAT_CAN_DETECT_AS_SWEEP = 1500;
    [SerializeField] private RectTransform[] _tiles;
    [SerializeField] private ScrollRect scrollRect;
    private bool _isAutoPositioning = false;
    private int _selectionIndex;


    private Vector2 clickDownScreenPos;

    private float clickDownTime;

    IEnumerator lastAutoPositioningCor = null;


    public int selectionIndex {
        get { return _selectionIndex; }
        // Only AutoPositioning moves the page, and the event fires only on a real change.
        private set {
            if (_selectionIndex != value) {
                _selectionIndex = value;
                if (OnChangeSelection != null) OnChangeSelection(value);
            }

        }
    }

    public RectTransform[] tiles {
        // Returns a copy, so callers cannot reorder the serialized tiles; each read allocates.
        get { return _tiles.ToArray(); }
    }

    bool isAutoPositioning {
        get {
            return _isAutoPositioning;
        }

        set {
            if (_isAutoPositioning != value) {
                _isAutoPositioning = value;
                // Clears the ScrollRect's inertia so it does not fight the easing.
                if (_isAutoPositioning) scrollRect.velocity = Vector2.zero;
            }
        }
    }
    RectTransform rectTransform { get { return transform as RectTransform; } }
    RectTransform canvasRect { get { return transform.root as RectTransform; } }
    IEnumerator Start() {
        // Waits one frame so layout has given the panel its width; every tile needs a
        // LayoutElement.
        yield return null;
        foreach (var tile in tiles) {
            tile.GetComponent<LayoutElement>().preferredWidth = rectTransform.rect.width;
        }
    }
    void Update() {
        if (Input.GetMouseButtonDown(0)) {
            clickDownScreenPos = Input.mousePosition;
            clickDownTime = Time.time;

            // A new press halts the running snap and clears the flag, so the user can drag freely
            // and the next release may snap again.
            if (lastAutoPositioningCor != null) {
                StopCoroutine(lastAutoPositioningCor);
                if (isAutoPositioning) { isAutoPositioning = false; }

            }
        }
        if (Input.GetMouseButtonUp(0)) {
            // Travel divided by hold time. If press and release fall in the same frame the divisor
            // is zero: any travel gives infinity and counts as a swipe, while no travel gives NaN,
            // which fails the test and takes the snap branch.
            float sweepRate = (Mathf.Abs(clickDownScreenPos.x - Input.mousePosition.x)) / (Time.time - clickDownTime);
            Debug.Log("Sweep Rate:" + sweepRate);
            if (MIN_RATE_THAT_CAN_DETECT_AS_SWEEP < sweepRate) {
                // A finger moving right goes to the previous page and one moving left to the next,
                // clamped so the first and last pages stay put.
                int index = Input.mousePosition.x - clickDownScreenPos.x > 0 ?
                            Mathf.Clamp(selectionIndex - 1, 0, tiles.Length - 1) : Mathf.Clamp(selectionIndex + 1, 0, tiles.Length - 1);
                lastAutoPositioningCor = AutoPositioning(index);
                StartCoroutine(lastAutoPositioningCor);
            }
            else {
                // A nonzero remainder of the offset by the page width means the content rests
                // between pages.
                float extra = scrollRect.content.anchoredPosition.x % rectTransform.rect.size.x;
                if (!isAutoPositioning && Mathf.Abs(extra) > 0) {

                    int index = GetNearIndexInCurrentState();
                    lastAutoPositioningCor = AutoPositioning(index);
                    StartCoroutine(lastAutoPositioningCor);
                }
            }
        }
    }


    IEnumerator AutoPositioning(int index) {
        isAutoPositioning = true;
        Vector2 anchorPosForIndex = GetAnchorPosForIndex(index);
        float normlized = 0;
        float startDistance = Mathf.Abs(scrollRect.content.anchoredPosition.x - anchorPosForIndex.x);
        // Each frame closes 5 times deltaTime of the remaining gap, about 8% at 60 fps, until
        // within 1 unit; then the content jumps exactly onto the target.
        while ((scrollRect.content.anchoredPosition - anchorPosForIndex).sqrMagnitude > 1) {
            scrollRect.content.anchoredPosition = Vector2.Lerp(scrollRect.content.anchoredPosition, anchorPosForIndex, 5 * Time.deltaTime);
            normlized = (startDistance - Mathf.Abs(scrollRect.content.anchoredPosition.x - anchorPosForIndex.x)) / startDistance;
            // The page switches once more than half the starting distance is covered. A target
            // already within 1 unit skips the loop and leaves selectionIndex unchanged.
            if (normlized > .5f && selectionIndex != index) {
                selectionIndex = index;
            }
            yield return null;
        }
        scrollRect.content.anchoredPosition = anchorPosForIndex;
        isAutoPositioning = false;
        scrollRect.velocity = Vector2.zero;
    }

    private Vector2 GetAnchorPosForIndex(int index) {
        // Shifts the content by the negated tile x, bringing that tile to the content's anchor
        // point. The y value is kept, so only the horizontal position moves.
        return new Vector2(-tiles[index].anchoredPosition.x, scrollRect.content.anchoredPosition.y);
    }

    private int GetNearIndexInCurrentState() {
        // Whole-unit page from the offset. An offset of 1000 with width 400 gives page index 2 and
        // remainder 200, which rounds up to page index 3.
        int pageIndex = (int)(-scrollRect.content.anchoredPosition.x) / (int)rectTransform.rect.size.x;
        int remainder = (int)(-scrollRect.content.anchoredPosition.x) % (int)rectTransform.rect.size.x;
        // A remainder of exactly half a page rounds up, and only that upper step is clamped to the
        // last tile.
        if (remainder >= rectTransform.rect.size.x / 2) {
            return Mathf.Clamp(pageIndex + 1, 0, tiles.Length - 1);
        }
        else {
            return pageIndex;
        }


    }

    public void OnBeginDrag(PointerEventData eventData) {
        Debug.Log("OnBeginDrag");
    }

    public void OnEndDrag(PointerEventData eventData) {
        Debug.Log("OnEndDrag");
    }

    public event Action<int> OnChangeSelection;
}
