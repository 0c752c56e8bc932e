/*
 * Turns pointer input into swipe and click events and forwards movement over tagged UI elements to
 * overridable hooks. Awake finds the EventSystem and Canvas and derives a scale factor, so pixel
 * movement can be read in the canvas's reference units. While the button is held, the tag of the
 * EventSystem's current selection picks a vertical, horizontal or drag check. Each check measures
 * this frame's movement from lastPos, passes it to a hook, adds it to a running total that sets
 * isScrolling once past a limit, then stores the new position. On release, the press-to-release
 * vector picks a swipe hook, and then either StopScrolling or Clicked runs. Subclasses respond by
 * overriding the empty Extended* and Swipe* methods.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class TouchStates : MonoBehaviour
{
    public bool shouldSwipeVertical = true;
    public bool shouldSwipeHorizontal = true;

    /// <summary>
    /// Every layer bit is set except layer 11.
    /// </summary>
    public LayerMask ignoreRayastLayers = ~(1 << 11);

    [SerializeField]
    GameObject _canvas;
    public LayerMask clickableObjectMask;

    [SerializeField]
    GameObject lastSelected;

    [SerializeField]
    EventSystem eventHandler;

    [SerializeField]
    Vector2 Startpos;
    [SerializeField]
    Vector3 delta;
    [SerializeField]
    float horizontalTouch;

    [SerializeField]
    GameObject mouseDownObj;

    private Vector2 firstPressPos;
    private Vector2 secondPressPos;
    private Vector2 currentSwipe;

    /// <summary>
    /// Target scales for ScaleMouseDown and normalMouseDown; z stays 1.
    /// </summary>
    private Vector3 scaleVector = new Vector3(1.05f, 1.05f, 1f);
    private Vector3 normalVector = new Vector3(1f, 1f, 1f);

    /// <summary>
    /// Integer divisions of the screen width in pixels: at 1080 wide these are 270 and 12. The
    /// distance limit is compared with raw pixels, and the speed limit with scaled per-frame
    /// movement.
    /// </summary>
    private float minSwipeDistX = Screen.width / 4;
    private float minSwipeSpeed = Screen.width / 90;

    private bool isScrolling;
    CanvasScaler _canvasScaler;

    Vector3 lastPos = Vector3.zero;
    /// <summary>
    /// Stays 1 until Awake sets it; movement deltas are divided by it to give reference-resolution
    /// units.
    /// </summary>
    float dpiScaler = 1;

    /// <summary>
    /// Scaled movement gathered during the current press; once it passes 5, the press counts as a
    /// scroll and its release will not click.
    /// </summary>
    float currentScrollAmountForNoClick;
    float maxScrollAmountForNoClick = 5f;

    /// <summary>
    /// Needs objects named "EventSystem" and "Canvas" in the scene, with a CanvasScaler on the
    /// Canvas or a parent. Example: a reference of 1080x1920 on a 720x1600 screen gives 0.667 and
    /// 0.833, and a match of 0.5 blends these to dpiScaler 0.75.
    /// </summary>
    public void Awake()
    {
        eventHandler = GameObject.Find("EventSystem").GetComponent<EventSystem>();
        _canvas = GameObject.Find("Canvas");
        _canvasScaler = _canvas.GetComponentInParent<CanvasScaler>();

        Vector2 canvasScaler = _canvasScaler.referenceResolution;
        Vector2 realScreen = new Vector2(Screen.width, Screen.height);
        float widthScaler = realScreen.x / canvasScaler.x;
        float hightScaler = realScreen.y / canvasScaler.y;

        dpiScaler = Mathf.Lerp(widthScaler, hightScaler, _canvasScaler.matchWidthOrHeight);

    }

    public virtual void Update()
    {
        // Records the selection at each touch start; later steps in this frame may overwrite it.
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                lastSelected = eventHandler.currentSelectedGameObject;
            }
        }
        if (Input.GetMouseButtonDown(0))
        {
            // Seeds lastPos at press so the first held-frame delta measures from the press point,
            // not from the end of the previous gesture. The last delta and the no-click total of
            // an earlier gesture are cleared for the same reason.
            if (Input.touchCount > 0)
                lastPos = Input.GetTouch(0).position;
            else
                lastPos = Input.mousePosition;
            delta = Vector3.zero;
            currentScrollAmountForNoClick = 0;

            lastSelected = eventHandler.currentSelectedGameObject;
            // The swipe start comes from the mouse position, even when a touch is active.
            firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

        }
        if (Input.GetMouseButton(0))
        {
            // The selection is read again every held frame, so the branch follows whatever is
            // selected now. A GameObject has one tag, so at most one check runs per frame.
            lastSelected = eventHandler.currentSelectedGameObject;
            if (lastSelected)
            {
                if (lastSelected.CompareTag("ScrollableVertical"))
                {
                    CheckVerticalScrollAmount(lastSelected);
                }
                if (lastSelected.CompareTag("ScrollableHorizontal"))
                {
                    CheckHorizontalScrollAmount(lastSelected);
                }
                if (lastSelected.CompareTag("UIDrag"))
                {
                    CheckDragAmount(lastSelected);
                }


            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            // Normalize leaves a zero vector as zero, so a release without movement calls no swipe
            // hook. Example: a move of (30, 200) gives n ≈ (0.15, 0.99), which is SwipeUp.
            secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            currentSwipe = new Vector2(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
            Vector2 n = currentSwipe;
            n.Normalize();

            #region Standard swipes
            // With both axes allowed, the other component must be under 0.5, so a 45° diagonal
            // (0.71, 0.71) fires nothing. Up and down fire with no threshold; left and right need
            // the distance or speed limit, or they fall back to SwipeBack.
            if (shouldSwipeHorizontal && shouldSwipeVertical)
            {
                if (n.y > 0 && n.x > -0.5f && n.x < 0.5f)
                {
                    SwipeUp();
                }
                else if (n.y < 0 && n.x > -0.5f && n.x < 0.5f)
                {
                    SwipeDown();
                }
                else if (n.x < 0 && n.y > -0.5f && n.y < 0.5f)
                {
                    float swipeSpeedX = Mathf.Abs(currentSwipe.x);
                    // delta is only written by the scroll and drag checks, so this is the last
                    // frame's movement over a tagged element in this gesture, in reference units.
                    // Passing either the distance or this speed threshold commits the swipe.
                    float throwSpeed = Mathf.Abs(delta.x / dpiScaler);

                    if (swipeSpeedX > minSwipeDistX || throwSpeed > minSwipeSpeed)
                    {
                        SwipeLeft();
                    }
                    else
                    {
                        SwipeBack();
                    }
                }
                else if (n.x > 0 && n.y > -0.5f && n.y < 0.5f)
                {
                    float swipeSpeedX = Mathf.Abs(currentSwipe.x);
                    float throwSpeed = Mathf.Abs(delta.x / dpiScaler);

                    // Example at 1080 wide: a 200 px swipe misses the 270 px limit, but a last
                    // delta of 15 px over dpiScaler 0.75 gives 20, which beats 12, so SwipeRight
                    // runs.
                    if (swipeSpeedX > minSwipeDistX || throwSpeed > minSwipeSpeed)
                    {
                        SwipeRight();
                    }
                    else
                    {
                        SwipeBack();
                    }

                }
            }
            else
            {
                // With one axis enabled, any nonzero component on that axis decides the direction;
                // with neither enabled, no swipe hook runs.
                if (shouldSwipeVertical)
                {
                    if (n.y > 0)
                    {
                        SwipeUp();
                    }
                    else if (n.y < 0)
                    {
                        SwipeDown();
                    }
                }

                if (shouldSwipeHorizontal)
                {
                    if (n.x < 0)
                    {
                        float swipeSpeedX = Mathf.Abs(currentSwipe.x);
                        float throwSpeed = Mathf.Abs(delta.x / dpiScaler);

                        if (swipeSpeedX > minSwipeDistX || throwSpeed > minSwipeSpeed)
                        {
                            SwipeLeft();
                        }
                        else
                        {
                            SwipeBack();
                        }
                    }
                    else if (n.x > 0)
                    {
                        float swipeSpeedX = Mathf.Abs(currentSwipe.x);
                        float throwSpeed = Mathf.Abs(delta.x / dpiScaler);

                        if (swipeSpeedX > minSwipeDistX || throwSpeed > minSwipeSpeed)
                        {
                            SwipeRight();
                        }
                        else
                        {
                            SwipeBack();
                        }
                    }
                }
            }
            #endregion

            // Swipe hooks have already run. A release then either ends a scroll or reports a
            // click, never both.
            if (isScrolling)
            {
                StopScrolling();
            }
            else
            {
                lastSelected = eventHandler.currentSelectedGameObject;
                if (lastSelected)
                {
                    // Passes the current selection, or null when nothing is selected.
                    Clicked(eventHandler.currentSelectedGameObject);
                }
                else
                {
                    Clicked(null);
                }
            }
        }
    }
    /// <summary>
    /// Takes the first touch if one exists, otherwise the mouse. The hook gets the scaled delta
    /// every held frame, even when it is zero. Example: y moves from 500 to 530 with dpiScaler
    /// 0.75, giving yDif 40, and the total passes 5 at once.
    /// </summary>
    void CheckVerticalScrollAmount(GameObject thisScrollObj)
    {
        if (Input.touchCount > 0)
            delta = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0) - lastPos;
        else
            delta = Input.mousePosition - lastPos;

        float yDif = delta.y / dpiScaler;
        Upscrolling(thisScrollObj, yDif);
        if (yDif != 0 && !isScrolling)
        {
            CheckScrollAmount(yDif);
        }

        // Storing the current position makes the next frame's delta incremental rather than
        // measured from the press.
        if (Input.touchCount > 0)
        {
            lastPos = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0);
        }
        else
        {
            lastPos = Input.mousePosition;
        }
    }

    /// <summary>
    /// Converts the pixel difference into viewport fractions. It passes nine times that to the hook
    /// and adds ninety times it to the total. Example: 0.01 of the screen gives the hook 0.09 and
    /// adds 0.9.
    /// </summary>
    void CheckVerticalScrollAmountSprite(GameObject thisScrollObj)
    {
        if (Input.touchCount > 0)
            delta = Camera.main.ScreenToViewportPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0) - lastPos);
        else
            delta = Camera.main.ScreenToViewportPoint(Input.mousePosition - lastPos);

        float yDif = delta.y * 9;
        Upscrolling(thisScrollObj, yDif);
        if (yDif != 0 && !isScrolling)
        {
            CheckScrollAmount(yDif * 10);
        }

        if (Input.touchCount > 0)
        {
            lastPos = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0);
        }
        else
        {
            lastPos = Input.mousePosition;
        }
    }

    /// <summary>
    /// Same steps as the vertical check, using the x movement and the side-scrolling hook.
    /// </summary>
    void CheckHorizontalScrollAmount(GameObject thisScrollObj)
    {
        if (Input.touchCount > 0)
            delta = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0) - lastPos;
        else
            delta = Input.mousePosition - lastPos;

        float xDif = delta.x / dpiScaler;

        Sidescrolling(thisScrollObj, xDif);

        if (xDif != 0 && !isScrolling)
        {
            CheckScrollAmount(xDif);
        }

        if (Input.touchCount > 0)
        {
            lastPos = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0);
        }
        else
        {
            lastPos = Input.mousePosition;
        }
    }

    /// <summary>
    /// Passes both axes to the hook. A magnitude is never negative, so whether the total grows
    /// depends only on isScrolling.
    /// </summary>
    void CheckDragAmount(GameObject thisScrollObj)
    {
        if (Input.touchCount > 0)
            delta = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0) - lastPos;
        else
            delta = Input.mousePosition - lastPos;

        Vector3 distance = new Vector3(delta.x / dpiScaler, delta.y / dpiScaler, delta.z);

        UIDrag(thisScrollObj, distance);

        if (distance.magnitude >= 0 && !isScrolling)
        {
            CheckMinimumDragAmount(distance.magnitude);
        }


        if (Input.touchCount > 0)
        {
            lastPos = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0);
        }
        else
        {
            lastPos = Input.mousePosition;
        }
    }


    /// <summary>
    /// Absolute values are summed, so a +3 then -3 wiggle still totals 6 and counts as a scroll.
    /// </summary>
    void CheckScrollAmount(float amount)
    {
        float amountToCheck = Mathf.Abs(amount);

        // The total is cleared at each press and when a scroll ends, so only this press's
        // movement counts toward the limit.
        currentScrollAmountForNoClick += amountToCheck;

        if (currentScrollAmountForNoClick > maxScrollAmountForNoClick)
        {
            isScrolling = true;
        }
    }

    void CheckMinimumDragAmount(float amount)
    {
        float amountToCheck = Mathf.Abs(amount);

        currentScrollAmountForNoClick += amountToCheck;

        if (currentScrollAmountForNoClick > maxScrollAmountForNoClick)
        {
            isScrolling = true;
        }
    }

    /// <summary>
    /// lastPos is always cleared. The total, the flag and the extension hook are only touched when
    /// a scroll was in progress.
    /// </summary>
    protected virtual void StopScrolling()
    {
        lastPos = Vector3.zero;
        if (isScrolling)
        {
            currentScrollAmountForNoClick = 0;
            isScrolling = false;
            ExtendedStopScrolling();
        }
    }

    public virtual void ExtendedStopScrolling()
    {
    }

    /// <summary>
    /// The name switch has a single case that does nothing, so the outcome comes from
    /// ExtendedClicks, which is called with null too.
    /// </summary>
    protected virtual void Clicked(GameObject clickedObj)
    {
        if (clickedObj != null)
        {
            switch (clickedObj.name)
            {
                case "Something":
                    break;
            }
        }

        ExtendedClicks(clickedObj);

        clickedObj = null;
    }

    /// <summary>
    /// Forwards straight to the overridable extension hook.
    /// </summary>
    protected virtual void MouseDownClicks(GameObject clickedObj)
    {
        ExtendedMouseDownClicks(clickedObj);
    }

    protected virtual void MouseUpClicks(GameObject clickedObj)
    {
        ExtendedMouseUpClicks(clickedObj);
    }

    public virtual void ExtendedClicks(GameObject clickedObj)
    {
    }

    public virtual void ExtendedMouseDownClicks(GameObject clickedObj)
    {
    }

    public virtual void ExtendedMouseUpClicks(GameObject clickedObj)
    {
    }

    /// <summary>
    /// Called every held frame over a vertical scrollable, before the scroll limit is checked.
    /// </summary>
    protected virtual void Upscrolling(GameObject obj, float yDifference)
    {
        ExtendedUpscrolling(obj, yDifference);
    }

    public virtual void ExtendedUpscrolling(GameObject obj, float yDifference)
    {
    }

    /// <summary>
    /// Receives the scaled x movement for horizontally scrollable elements.
    /// </summary>
    protected virtual void Sidescrolling(GameObject obj, float xDifference)
    {
        ExtendedSideScrolling(obj, xDifference);
    }

    public virtual void ExtendedSideScrolling(GameObject obj, float xDifference)
    {
    }

    /// <summary>
    /// Receives the scaled x and y movement for elements tagged for dragging.
    /// </summary>
    protected virtual void UIDrag(GameObject obj, Vector3 amount)
    {
        ExtendedUIDrag(obj, amount);
    }

    public virtual void ExtendedUIDrag(GameObject obj, Vector3 amount)
    {
    }

    /// <summary>
    /// A DOTween scale-up to 1.05 over 0.1 s; normalMouseDown tweens back to 1 over 0.05 s.
    /// </summary>
    public virtual void ScaleMouseDown(GameObject clickedObj)
    {
        clickedObj.transform.DOScale(scaleVector, 0.1f).SetEase(Ease.OutQuad);
    }
    public virtual void normalMouseDown(GameObject clickedObj)
    {
        clickedObj.transform.DOScale(normalVector, 0.05f).SetEase(Ease.InQuad);
    }
    /// <summary>
    /// Runs when a horizontal swipe misses both the distance and the speed limit.
    /// </summary>
    public virtual void SwipeBack()
    {
    }

    public virtual void SwipeRight()
    {
    }

    public virtual void SwipeLeft()
    {
    }

    public virtual void SwipeUp()
    {
    }

    public virtual void SwipeDown()
    {
    }

}
