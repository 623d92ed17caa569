using UnityEngine;

/// <summary>
/// Singleton, processes scene transitions and ads.
/// </summary>
sealed class TransitionManager : MonoBehaviour
{
    static TransitionManager instance;

    internal static TransitionManager Instance
    {
        get
        {
            if (instance != null)
                return instance;

            instance = FindObjectOfType(typeof(TransitionManager)) as TransitionManager;

            if (instance != null)
                return instance;

            GameObject go = new GameObject("TransitionManager");
            instance = go.AddComponent<TransitionManager>();
            return instance;
        }
    }

    /// <summary>
    /// Loads the scene with the given name.
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    /// <param name="transition">Passed as true by every caller.</param>
    internal void LoadScene(string sceneName, bool transition)
    {
        Application.LoadLevel(sceneName);
    }

    /// <summary>
    /// Shows a Chartboost interstitial.
    /// </summary>
    internal void ShowAd()
    {
        Chartboost.CBBinding.showInterstitial("Default");
    }
}
