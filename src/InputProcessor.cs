using UnityEngine;

/// <summary>
/// Singleton, processes mouse operations.
/// </summary>
sealed class InputProcessor : MonoBehaviour
{
    static InputProcessor instance;

    /// <summary>
    /// Reused by HitObject, and only meaningful during that call.
    /// </summary>
    private Ray ray;
    private RaycastHit hit;
    
    [SerializeField]
    internal Camera rayCamera;

    
    internal static InputProcessor Instance
    {
        get
        {
            if (instance != null)
                return instance;
            
            instance = FindObjectOfType(typeof(InputProcessor)) as InputProcessor;
            
            if (instance != null)
                return instance;
            
            GameObject go = new GameObject("InputProcessor");
            instance = go.AddComponent<InputProcessor>();
            return instance;
        }
    }
    
    /// <summary>
    /// Converts the mouse position to a world point using the main camera.
    /// </summary>
    /// <returns>
    /// The world point under the mouse pointer.
    /// </returns>
    internal Vector3 MouseWorldPoint()
    {
        // Uses Camera.main rather than rayCamera. Callers keep only x and y of the result.
        return Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }
    
    void Awake()
    {
        InitializeCamera();
    }
    
    /// <summary>
    /// Initializes the Camera to main camera if its not explicitly set.
    /// </summary>
    void InitializeCamera()
    {
        // Runs in Awake, so a camera assigned in the inspector takes precedence and Camera.main is
        // only the fallback.
        if (rayCamera == null)
        {
            rayCamera = Camera.main;
        }   
    }
    
    /// <summary>
    /// Processes Raycast System for Real World Objects.
    /// </summary>
    /// <returns>
    /// The GameObject that mouse pointer is hit.
    /// </returns>
    internal GameObject HitObject()
    {
        ray = rayCamera.ScreenPointToRay(Input.mousePosition);
        
        // Uses 3D physics, so only objects with 3D colliders can be hit. Returns null on a miss,
        // and InputControls treats that as a player tap.
        if (Physics.Raycast(ray, out hit))
            return hit.collider.gameObject;
        else
            return null;
    }
}
