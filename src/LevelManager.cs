/*
 * Holds level difficulty as static counters shared across scenes, plus this instance's count of
 * notes that reacted. ResetLevels sets the starting values, SetLevel raises them after each win,
 * and each new reaction refreshes the UI label.
 */
using UnityEngine;

/// <summary>
/// Singelton, processes level operations.
/// </summary>
sealed class LevelManager : MonoBehaviour
{
    static LevelManager instance;

    internal static int currentLevelNumber;

    internal static int totalNoteIncreaseRate;

    internal static int minChainReactionIncreaseRate;

    internal int reactionedNoteCount;

    internal static int totalNoteCount = 24;

    internal static int minChainReactionCount = 3;

    internal static LevelManager Instance
    {
        get
        {
            if (instance != null)
                return instance;

            instance = FindObjectOfType(typeof(LevelManager)) as LevelManager;

            if (instance != null)
                return instance;

            GameObject go = new GameObject("LevelManager");
            instance = go.AddComponent<LevelManager>();

            return instance;
        }
    }

    internal void ResetLevels()
    {

        minChainReactionIncreaseRate = 3;
        minChainReactionCount = 3;
        totalNoteCount = 26;
        currentLevelNumber = 0;
        totalNoteIncreaseRate = 6;

        // Width over height times 100; a 4:3 screen gives about 133, under 140, so it starts with
        // 24 notes and a +5 rate instead of 26 and +6.
        float ratio = Screen.width / (float)Screen.height * 100;

        if (ratio < 140) {
            minChainReactionCount = 3;
            totalNoteCount = 24;
            currentLevelNumber = 0;
            totalNoteIncreaseRate = 5;
        }
    }
    
    internal void SetLevel()
    {
        currentLevelNumber++;
        totalNoteCount = totalNoteCount + totalNoteIncreaseRate;
		minChainReactionCount = minChainReactionCount + minChainReactionIncreaseRate;

		// Every third level the note increase rate drops by one, never below 1; for example, 6
		// becomes 5 at level 3.
		if (currentLevelNumber%3==0)
			if(totalNoteIncreaseRate>1)
				totalNoteIncreaseRate--;
		
	}
    
    internal void IncreaseReactionedNoteCount()
    {
        reactionedNoteCount++;
        UIManager.Instance.RefreshChainReactionLabel();
    }

}
