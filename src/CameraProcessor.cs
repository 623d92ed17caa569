using UnityEngine;
using System;

/// <summary>
/// Singleton, processes camera operations.
/// </summary>

sealed class CameraProcessor : MonoBehaviour
{
    static CameraProcessor instance;

    /// <summary>
    /// Resolves in three steps: the cached field, then a scene search, and only if neither finds
    /// one, a new GameObject that hosts the component.
    /// </summary>
    internal static CameraProcessor Instance
    {
        get
        {
            if (instance != null)
                return instance;
            
            instance = FindObjectOfType(typeof(CameraProcessor)) as CameraProcessor;
            
            if (instance != null)
                return instance;
            
            GameObject go = new GameObject("CameraProcessor");
            instance = go.AddComponent<CameraProcessor>();
            return instance;
        }
    }
    
    /// <summary>
    /// Returns random world position
    /// </summary>
    /// <returns>
    /// The world position.
    /// </returns>
    internal Vector3 RandomWorldPosition()
    {
        // x and y come from two separate random screen points, so each axis is drawn on its own. z
        // is forced to 0 so notes sit on the play plane.
        return new Vector3(Camera.main.ScreenToWorldPoint(RandomScreenPosition()).x, Camera.main.ScreenToWorldPoint(RandomScreenPosition()).y, 0);
    }
    
    /// <summary>
    /// Returns random screen position.
    /// </summary>
    /// <returns>
    /// The screen position.
    /// </returns>
    internal Vector2 RandomScreenPosition()
    {
        // Keeps a 25-pixel margin from every edge. Integer Random.Range excludes its upper bound,
        // so a width of 800 gives x in 25..774.
        return new Vector2(UnityEngine.Random.Range(25, Screen.width - 25), UnityEngine.Random.Range(25, Screen.height- 25));
    }
}
