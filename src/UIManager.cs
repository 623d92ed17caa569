using System.Collections;
using UnityEngine;

/// <summary>
/// Singleton, controls UI operations.
/// </summary>
sealed class UIManager : MonoBehaviour
{
    static UIManager instance;
    
    [SerializeField]
    GameObject blackTransition;
    
    [SerializeField]
    GameObject levelEndMenu;
    
    [SerializeField]
    TextMesh levelEndText;
    
    [SerializeField]
    TextMesh chainReactionCount;
    
    /// <summary>
    /// Gets the current UI manager instance.
    /// </summary>
    /// <value>
    /// The instance.
    /// </value>
    internal static UIManager Instance
    {
        get
        {
            if (instance != null)
                return instance;

            instance = FindObjectOfType(typeof(UIManager)) as UIManager;

            if (instance != null)
                return instance;

            GameObject go = new GameObject("UIManager");
            instance = go.AddComponent<UIManager>();
            return instance;
        }
    }
    
    /// <summary>
    /// Gets the black transition.
    /// </summary>
    /// <value>
    /// The black transition.
    /// </value>
    internal GameObject BlackTransition
    {
        get
        {
            return blackTransition;
        }
        set
        {
            blackTransition = value;
        }
    }
    
    /// <summary>
    /// Gets the level end menu.
    /// </summary>
    /// <value>
    /// The level end menu.
    /// </value>
    internal GameObject LevelEndMenu
    {
        get
        {
            return levelEndMenu;
        }
        set
        {
            levelEndMenu = value;
        }
    }
    
    /// <summary>
    /// Gets the level end text.
    /// </summary>
    /// <value>
    /// The level end text.
    /// </value>
    internal TextMesh LevelEndText
    {
        get
        {
            return levelEndText;
        }
        set
        {
            levelEndText = value;
        }
    }
    
    /// <summary>
    /// Gets the chain reaction text.
    /// </summary>
    /// <value>
    /// The chain reaction text.
    /// </value>
    internal TextMesh ChainReactionCount
    {
        get
        {
            return chainReactionCount;
        }
        set
        {
            chainReactionCount = value;
        }
    }


    void Awake()
    {        
        // The fade-out starts on every scene load, and the black overlay is hidden only after the
        // wait ends.
        StartCoroutine(PlayBlackFadeOutAnimation());
        // Shows the count at once, for example "Chain Reaction : 0 / 3".
        RefreshChainReactionLabel();
    }

    /// <summary>
    /// Refreshs the chain reaction label with current reaction count.
    /// </summary>
    internal void RefreshChainReactionLabel()
    {
        // minChainReactionCount is static, so the target shown is the one for the current level.
        chainReactionCount.text = "Chain Reaction : " + LevelManager.Instance.reactionedNoteCount + " / " + LevelManager.minChainReactionCount;
    }
    
    /// <summary>
    /// Plays the  black fade in animation.
    /// </summary>
    internal void PlayBlackFadeInAnimation()
    {
        // Reactivated before playing because the fade-out coroutine deactivates it.
        blackTransition.SetActive(true);
        blackTransition.animation.Play("animBlackFadeIn");
    }
    
    /// <summary>
    /// Plays the black fade out animation.
    /// </summary>
    internal IEnumerator PlayBlackFadeOutAnimation()
    {
        blackTransition.animation.Play("animBlackFadeOut");

        // Waits for the length of the Animation's default clip. Keep that clip as the fade-out, or
        // the overlay hides at another time.
        yield return new WaitForSeconds(blackTransition.animation.clip.length);
        blackTransition.SetActive(false);

    }

}
