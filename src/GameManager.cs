/*
 * Watches every frame for the end of a level, then runs a timed win or lose sequence. The level
 * ends when nothing is tagged "Growing", the player object is gone and a player was created;
 * isLevelEndDone keeps EndLevel to one run. A win advances LevelManager and reloads the game
 * scene; a loss counts losses in PlayerPrefs and returns to the main menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Singleton, processes game operations.
/// </summary>
sealed class GameManager : MonoBehaviour
{
    static GameManager instance;
    
    bool isLevelEndDone;
    
    internal static GameManager Instance
    {
        get
        {
            if(instance != null)
            return instance;

            instance = FindObjectOfType(typeof(GameManager)) as GameManager;

            if (instance != null)
            return instance;

            GameObject go = new GameObject("GameManager");
            instance = go.AddComponent<GameManager>();
            return instance;
        }
    }
    
    /// <summary>
    /// Gets a value indicating whether this level is end.
    /// </summary>
    /// <value>
    /// <c>true</c> if this level is end; otherwise, <c>false</c>.
    /// </value>
    internal bool IsLevelEnd
    {
        get
        {
            // IsPlayerCreated stops the board before the first click, with no player and nothing
            // growing, from counting as the end of the level.
            return GetGOsWithGivenTag("Growing").Length < 1
                && !PlayerControls.Instance.IsPlayerExist()
                && PlayerControls.Instance.IsPlayerCreated;
        }
    }
    
    /// <summary>
    /// Gets a value indicating whether this instance is growing object.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is growing object; otherwise, <c>false</c>.
    /// </value>
    internal bool IsGrowingObject
    {
        get
        {
            // Unity's implicit bool conversion makes this true when at least one object carries
            // the "Growing" tag.
            return GameObject.FindGameObjectWithTag("Growing");
        }
    }
    
    void Update ()
    {
        UpdateGameOver ();
    }
    
    private void UpdateGameOver()
    {
        if (IsLevelEnd
            && !isLevelEndDone)
        {
            EndLevel();
        }
    }
    
    internal GameObject[] GetGOsWithGivenTag(string tag)
    {
        return GameObject.FindGameObjectsWithTag(tag);
    }
    
    internal void EndLevel()
    {
        // Set first, so the checks in later frames do not restart the sequence while its
        // coroutines wait.
        isLevelEndDone = true;
        
        UIManager.Instance.PlayBlackFadeInAnimation();

        if (IsWin())
            StartCoroutine(Win());
        else
            StartCoroutine(Lose());
    }
    
    bool IsWin()
    {
        return LevelManager.Instance.reactionedNoteCount >= LevelManager.minChainReactionCount;
    }
    
    IEnumerator Win()
    {
        // SetLevel runs before the text is built, so after level 0 the label reads "Level 1
        // Completed".
        LevelManager.Instance.SetLevel();
        UIManager.Instance.LevelEndText.text = "Level " + LevelManager.currentLevelNumber + " Completed";

        yield return new WaitForSeconds(0.5f);

        UIManager.Instance.LevelEndMenu.SetActive(true);

        yield return new WaitForSeconds(2f);

        TransitionManager.Instance.LoadScene("GameScene",true);
    }
    
    IEnumerator Lose()
    {
        UIManager.Instance.LevelEndText.text = "Game Over!";

        yield return new WaitForSeconds(0.5f);

        UIManager.Instance.LevelEndMenu.SetActive(true);

        yield return new WaitForSeconds(2f);

		int gameon = PlayerPrefs.GetInt("GameOn",0);
		gameon += 1;
		PlayerPrefs.SetInt("GameOn", gameon);
		PlayerPrefs.Save();
		// Only every third loss shows an ad, at counts 3, 6, 9 and so on.
		if (gameon % 3 == 0) {
				TransitionManager.Instance.ShowAd ();
		}

        TransitionManager.Instance.LoadScene("MainMenu",true);

    }

}
