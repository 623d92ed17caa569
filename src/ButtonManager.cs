using UnityEngine;

/// <summary>
/// Singleton, controls menu level button operations.
/// </summary>
sealed class ButtonManager : MonoBehaviour
{
    static ButtonManager instance;

    [SerializeField]
    Renderer soundOffRenderer;
    
    [SerializeField]
    Renderer soundOnRenderer;
    
    /// <summary>
    /// Gets the current ButtonManager instance.
    /// </summary>
    /// <value>
    /// The instance.
    /// </value>
    internal static ButtonManager Instance
    {
        get
        {
            if (instance != null)
                return instance;

            instance = FindObjectOfType(typeof(ButtonManager)) as ButtonManager;

            if (instance != null)
                return instance;

            GameObject go = new GameObject("ButtonManager");
            instance = go.AddComponent<ButtonManager>();
            return instance;
        }
    }
    
    /// <summary>
    /// Gets the sound off renderer.
    /// </summary>
    /// <value>
    /// The sound off renderer.
    /// </value>
    internal Renderer SoundOffRenderer
    {
        get
        {
            return soundOffRenderer;
        }
        set
        {
            soundOffRenderer = value;
        }
    }
    
    /// <summary>
    /// Gets the sound on renderer.
    /// </summary>
    /// <value>
    /// The sound on renderer.
    /// </value>
    internal Renderer SoundOnRenderer
    {
        get
        {
            return soundOnRenderer;
        }
        set
        {
            soundOnRenderer = value;
        }
    }


    void Awake()
    {
        InitializeSoundButton();
    }
    
    void Update()
    {
		// While a Chartboost impression is visible, button events are not handled, and the pending
		// event stays set until it closes.
		if (Chartboost.CBBinding.isImpressionVisible()) {
			return;
		}

        if (InputControls.Instance.ActionEvent == InputControls.ActionEvents.Button)
        {
            // Raycasts again from the current mouse position, and matches the button by its
            // GameObject name. A pointer over no collider handles nothing.
            GameObject hitObject = InputProcessor.Instance.HitObject();
            if (hitObject != null)
                UpdateButtonOperations(hitObject.name);
            // Reset after handling, so one click triggers one operation.
            InputControls.Instance.ActionEvent = InputControls.ActionEvents.None;
        }
    }
    
    /// <summary>
    /// Initializes the state of the sound button depending on AudioListener current state.
    /// </summary>
    void InitializeSoundButton()
    {
        // Exact comparison: only a volume of exactly 1 shows the on icon, and any other stored
        // value shows off.
        if (AudioListener.volume == 1.0f)
        {
            SoundOffRenderer.enabled = false;
            SoundOnRenderer.enabled = true;
        }
        else
        {
            SoundOffRenderer.enabled = true;
            SoundOnRenderer.enabled = false;
        }
    }

    /// <summary>
    /// Updates the button operations, including play and sound.
    /// </summary>
    /// <param name="buttonName">Button name.</param>
    internal void UpdateButtonOperations(string buttonName)
    {
        // Names must match the button GameObject names exactly. Any other name does nothing.
        switch (buttonName)
        {
            case "ButtonSound":
                SoundOnOff();
                break;        
            case "ButtonPlay":
                Play();
                break; 
        }
    }
    
    /// <summary>
    /// Loads game level and resets levels to initial state.
    /// </summary>
    internal void Play()
    {
        // Difficulty is reset before loading because GameScene reads the static values when it
        // loads.
        LevelManager.Instance.ResetLevels();
		TransitionManager.Instance.LoadScene("GameScene",true);
    }
    
    /// <summary>
    /// Process sound operation by using Unity's AudioListener.volume if AudioListener is active, player will get in game
    /// sounds.
    /// </summary>
    internal void SoundOnOff()
    {
        // Each renderer is flipped on its own, which relies on InitializeSoundButton having left
        // exactly one of them enabled.
        SoundOffRenderer.enabled = !SoundOffRenderer.enabled;
        SoundOnRenderer.enabled = !SoundOnRenderer.enabled;
        
        // A volume of 1 or more goes to 0, and anything below goes to full, so 0.5 becomes 1.
        // SoundManager reads the stored value on its next Awake.
        AudioListener.volume = AudioListener.volume >= 1.0f ? 0.0f : 1.0f;
        PlayerPrefs.SetFloat("Sound", AudioListener.volume);
    }
    
}
