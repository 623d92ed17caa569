    using UnityEngine;
/// <summary>
/// Anchors the object to a viewport position of the GUI camera.
/// </summary>
sealed class ViewportAnchor : MonoBehaviour
{
    [SerializeField]
    [Range(0,1)]
    private float viewportX; 
    [SerializeField]
    [Range(0,1)]
    private float viewportY;
    [SerializeField]
    [Range(0,50)]
    private float depth;
    
    [SerializeField]
    private bool runOnce;

    [SerializeField]
    Camera guiCamera;

    /// <summary>
    /// Gets the current GUI camera.
    /// </summary>
    /// <value>
    /// The GUI camera.
    /// </value>
    internal Camera GUICamera
    {
        get
        {
            // != uses Unity's destroyed state, so Camera.main is used when no camera was assigned
            // or the assigned one was destroyed.
            return guiCamera != null ? guiCamera : Camera.main;
        }
    }

    void Awake()
    {
        SetPosition();
    }
    
    void Update()
    {
        // With runOnce set, the position is set only in Awake, and later resolution changes are
        // not followed.
        if (runOnce)return;
        SetPosition();
    }

    /// <summary>
    /// Sets the position of a GUI.
    /// </summary>
    void SetPosition()
    {   
        // Viewport (0,0) is bottom-left and (1,1) is top-right. z is the distance in front of the
        // camera in world units.
        Vector3 position = new Vector3(viewportX, viewportY,depth);
        transform.position = GUICamera.ViewportToWorldPoint(position);
    }
}
