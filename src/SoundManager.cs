using UnityEngine;

/// <summary>
/// Singleton, manages sound creation operations.
/// </summary>
sealed class SoundManager : MonoBehaviour
{
    static SoundManager instance;

    [SerializeField]
    AudioClip[] noteSounds;

    /// <summary>
    /// Gets the current sound manager instance.
    /// </summary>
    /// <value>
    /// The instance.
    /// </value>
    internal static SoundManager Instance
    {
        get
        {
            if (instance != null)
                return instance;
            
            instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
            
            if (instance != null)
                return instance;
            
            GameObject go = new GameObject("SoundManager");
            instance = go.AddComponent<SoundManager>();
            return instance;
        }
    }

    /// <summary>
    /// Gets or sets the note sounds.
    /// </summary>
    /// <value>
    /// The note sounds.
    /// </value>
    internal AudioClip[] NoteSounds
    {
        get
        {
            return noteSounds;
        }
        set
        {
            noteSounds = value;
        }
    }
    
    void Awake()
    {
        Initialize();
    }

    void Initialize()
    {
        // The first instance found is kept. A duplicate from a reloaded scene destroys its own
        // GameObject, and the kept one survives loads through DontDestroyOnLoad.
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
        }
        
        // Restores the stored volume on every Awake, defaulting to 1 when nothing is stored.
        // ButtonManager writes only 0 or 1.
        AudioListener.volume = PlayerPrefs.GetFloat("Sound", 1.0f);
    }

    /// <summary>
    /// Plays note sound.
    /// </summary>
    /// <param name="audioSource">Audio source.</param>
    internal void PlayNoteSound(AudioSource audioSource)
    {
        // Replaces the clip on the caller's source, so a replay on the same source cuts off its
        // earlier sound.
        audioSource.clip = RandomClip();   
        audioSource.Play();
    }
    
    /// <summary>
    /// Gets random audio clip from noteSound array.
    /// </summary>
    /// <returns>
    /// Random audio clip.
    /// </returns>
    private AudioClip RandomClip()
    {
        // Integer Random.Range excludes the upper bound. An empty array throws.
        return NoteSounds[Random.Range(0,NoteSounds.Length)];
    }
}
