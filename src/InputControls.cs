using UnityEngine;

/// <summary>
/// Singleton, controls user input operations, and distribute managers according to sent user input.
/// </summary>
sealed class InputControls : MonoBehaviour
{
    /// <summary>
    /// Handed off between classes: ButtonManager and PlayerControls read the event and set it back
    /// to None once they have handled it.
    /// </summary>
    internal enum ActionEvents
    {
        None,
        Button,
        Player
    }
    
    static InputControls instance;
    
    internal InputControls.ActionEvents ActionEvent {get;set;}
    
    internal static InputControls Instance
    {
        get
        {
            if (instance != null)
                return instance;
            
            instance = FindObjectOfType(typeof(InputControls)) as InputControls;
            
            if (instance != null)
                return instance;
            
            GameObject go = new GameObject("InputControls");
            instance = go.AddComponent<InputControls>();
            return instance;
        }
    }
    
    void Update()
    {
        UpdateMouseInput();
    }
    
    /// <summary>
    /// Sends click/mouse left click event to managers, according to sent user input, 
    /// managers operations will be executed(ie: if button is got the input, buttonManager,
    /// if touch input is left then playerControls etc..)
    /// </summary>
    void UpdateMouseInput()
    {
        if (!Input.GetMouseButtonDown(0))
            return;
        
        // Clicks outside the main camera's pixel rectangle are ignored and leave the event
        // unchanged.
        if (!Camera.main.pixelRect.Contains(Input.mousePosition))
            return;

        // Each HitObject call casts a fresh ray from the current mouse position. A miss counts as
        // a player tap, and so does a hit on anything not tagged Button.
        if (InputProcessor.Instance.HitObject())
        {
            if (InputProcessor.Instance.HitObject().tag == "Button")
            {
                ActionEvent = ActionEvents.Button;
            }
            else
            {
                ActionEvent = ActionEvents.Player;
            }
        }
        else
        {
            ActionEvent = ActionEvents.Player;
        }
    }
}
