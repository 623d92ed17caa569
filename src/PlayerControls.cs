using UnityEngine;
using System.Collections;

/// <summary>
/// Singleton, processes position of player.
/// </summary>
sealed class PlayerControls : MonoBehaviour
{

    static PlayerControls instance;

    [SerializeField]
    internal GameObject playerPrefab;

    GameObject player;
    
    /// <summary>
    /// Set once and never cleared in this class, so a single burst is allowed per instance.
    /// </summary>
    bool isPlayerCreated;

    /// <summary>
    /// Gets the current player controls instance.
    /// </summary>
    /// <value>
    /// The instance.
    /// </value>
    internal static PlayerControls Instance
    {
        get
        {
            if (instance != null)
                return instance;

            instance = FindObjectOfType(typeof(PlayerControls)) as PlayerControls;

            if (instance != null)
                return instance;

            GameObject go = new GameObject("PlayerControls");
            instance = go.AddComponent<PlayerControls>();
            return instance;
        }
    }
    
    /// <summary>
    /// Gets a value indicating whether player is created or not.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is player created; otherwise, <c>false</c>.
    /// </value>
    internal bool IsPlayerCreated
    {
        get
        {
            return isPlayerCreated;
        }
        private set
        {
            isPlayerCreated = value;
        }
    }
    
    // Update is called once per frame
    void Update () 
	{
        if (InputControls.Instance.ActionEvent != InputControls.ActionEvents.Player)
            return;

        // Started on every player event. CreatePlayer returns at once if a burst was already
        // created.
        StartCoroutine(CreatePlayer());
        // Consumes the event, so one tap starts at most one coroutine.
        InputControls.Instance.ActionEvent = InputControls.ActionEvents.None;
    }

    /// <summary>
    /// Sets players position according to user input, after playerPrefab clip length,
    /// destroys current player GameObject.
    /// </summary>
    internal IEnumerator CreatePlayer()
    {
        if (IsPlayerCreated)
            yield break;
        
        player = Instantiate(playerPrefab, new Vector3(InputProcessor.Instance.MouseWorldPoint().x, InputProcessor.Instance.MouseWorldPoint().y,0f), Quaternion.identity) as GameObject;
        // Set before the wait. While the burst exists IsPlayerExist is true, so GameManager cannot
        // end the level during the burst.
        IsPlayerCreated=true;
        // The burst lives for the length of its default animation clip, so the prefab needs an
        // Animation with a clip.
        yield return new WaitForSeconds(player.animation.clip.length);
        Destroy(player);
    }
    
    /// <summary>
    /// Determines whether player gameObject is created or not.
    /// </summary>
    /// <returns>
    /// <c>true</c> if this instance is player exist; otherwise, <c>false</c>.
    /// </returns>
    internal bool IsPlayerExist()
    {
        // Uses Unity's overloaded null check, so this becomes false once the burst is destroyed.
        return player != null;
    }
}
