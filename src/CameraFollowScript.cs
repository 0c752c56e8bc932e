using UnityEngine;

/// <summary>
/// Follows the stone in play at a fixed offset, or shows the house when zoomed. Only one instance
/// is kept.
/// </summary>
public class CameraFollowScript : MonoBehaviour
{
    public Transform target;
    public Vector3 offset;
    // Where the camera stands for the view over the house
    public Transform zoomPosition;
    bool zoomed;

    // Singleton
    public static CameraFollowScript instance = null;

    private void Awake()
    {
        // Only 1 Singleton can exist
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    // Runs after every Update, so the stone has already moved this frame.
    void LateUpdate()
    {
        if (zoomed)
        {
            transform.position = zoomPosition.position;
        }
        else if (target)
        {
            transform.position = target.position + offset;
        }
    }

    public void ReceivedNewTarget()
    {
        zoomed = false;
        transform.position = target.position + offset;
    }

    // Toggles between following and the view over the house. CurlingClicks hides the controls
    // before every toggle; they come back when the camera follows again.
    public void CheckZoomState()
    {
        if (zoomed)
        {
            zoomed = false;
            CurlingClicks.instance.ShowCurrentPlayerControls();
        }
        else
        {
            zoomed = true;
        }
    }

    public void ResetCamera()
    {
        zoomed = false;
    }
}
