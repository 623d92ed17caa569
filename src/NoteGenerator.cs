using UnityEngine;

/// <summary>
/// Singleton, process notegenerating operation.
/// </summary>
sealed class NoteGenerator : MonoBehaviour
{
    static NoteGenerator instance;

    [SerializeField]
    internal GameObject[] notePrefabs;

    /// <summary>
    /// Gets the current note generator instance.
    /// </summary>
    /// <value>
    /// The instance.
    /// </value>
    internal static NoteGenerator Instance
    {
        get
        {
            if (instance != null)
                return instance;

            instance = FindObjectOfType(typeof(NoteGenerator)) as NoteGenerator;

            if (instance != null)
                return instance;

            GameObject go = new GameObject("NoteGenerator");
            instance = go.AddComponent<NoteGenerator>();
            return instance;
        }
    }

    /// <summary>
    /// Reads LevelManager.totalNoteCount in Start, so the static count must be set before this
    /// scene loads.
    /// </summary>
    void Start()
    {
        CreateNote();
    }
    
    /// <summary>
    /// Instantiates notePrefabs into given total note count.
    /// </summary>
    void CreateNote()
    {
        GameObject notesContainer = new GameObject("Notes");
        
        for (int i = 0; i < LevelManager.totalNoteCount; i++)
        {
            // Integer Random.Range excludes the upper bound, so every prefab index from 0 to
            // Length-1 can be picked. An empty array throws.
            GameObject note = Instantiate(notePrefabs[Random.Range(0, notePrefabs.Length)], CameraProcessor.Instance.RandomWorldPosition(), Quaternion.identity) as GameObject;
            note.transform.parent = notesContainer.transform;   
        }
    }

}
