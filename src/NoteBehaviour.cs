/*
 * Drives one note, which drifts at a random speed and direction and bounces off the screen edges
 * until a trigger contact with a "Player" or "Growing" collider starts the grow-up state. Growing
 * counts the reaction, plays a random note sound and the grow animation, and retags the note
 * "Growing" so it can set off neighbours. The note is destroyed once that animation ends.
 * GameManager reads the "Growing" tag to tell when the chain has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controls Note prefab behaviour that movement and notes changing operations.
/// </summary>
sealed class NoteBehaviour : MonoBehaviour
{
    [SerializeField]
    internal Vector2 movementSpeedInterval;
    
    [SerializeField]
    internal  float rotationSpeed;

    internal enum ActionStates
    {
        MoveAround,
        GrowUp,
        Destroy
    }

    /// <summary>
    /// Gets the current renderer.
    /// </summary>
    /// <value>
    /// The renderer.
    /// </value>
    internal Renderer Renderer
    {
        get
        {
            return thisRenderer;
        }
    }
    
    ActionStates currentState;

    float currentMovementSpeed;

    Vector3 currentMovementDirection;

    Vector3 screenPos;

    Renderer thisRenderer;

    void Awake()
    {
        Initialize();
        SetSwingOptions();
    }

    void Initialize()
    {
        thisRenderer = transform.Find("Graphics").renderer;
        currentMovementSpeed = Random.Range(movementSpeedInterval.x, movementSpeedInterval.y);
        currentMovementDirection = new Vector3(MathOperator.RandomUnitValue(),MathOperator.RandomUnitValue(),0f);
        rotationSpeed *= MathOperator.RandomUnitValue();
    }

    void Update()
    {
        UpdateMovement();
    }

    void UpdateMovement()
    {
        // Only MoveAround moves the note; once it is growing, it stays where it was hit.
        if (currentState == ActionStates.MoveAround)
        {
            ChangeHorizontalMovementDirection();
            ChangeVerticalMovementDirection();
            transform.position += currentMovementDirection*currentMovementSpeed*Time.deltaTime;
        }


    }
    
    void SetSwingOptions()
    {
        animation["animSwing"].time = Random.Range(0f,animation["animSwing"].length);
        animation["animSwing"].speed = MathOperator.RandomUnitValue();
    }

    /// <summary>
    /// Uses a 10-pixel margin: on an 800-wide screen the note turns at screen x 790 or more.
    /// </summary>
    bool IsScreenRightThreshold()
    {
        return Camera.main.WorldToScreenPoint(transform.position).x + 10 >= Screen.width;
    }

    bool IsScreenLeftThreshold()
    {
        return Camera.main.WorldToScreenPoint(transform.position).x - 10<= 0;
    }
    
    bool IsScreenUpThreshold()
    {
        return Camera.main.WorldToScreenPoint(transform.position).y + 10 >= Screen.height;
    }

    bool IsScreenDownThreshold()
    {
        return Camera.main.WorldToScreenPoint(transform.position).y - 10 <= 0;
    }
    
    void ChangeHorizontalMovementDirection()
    {
        if (IsScreenLeftThreshold() || IsScreenRightThreshold())
        {
            // Mirrors only the horizontal component, so the note bounces off a side edge and keeps
            // its vertical motion.
            currentMovementDirection = new Vector3(-currentMovementDirection.x, currentMovementDirection.y, currentMovementDirection.z);
        }
    }

    void ChangeVerticalMovementDirection()
    {
        if (IsScreenUpThreshold() || IsScreenDownThreshold())
        {
            currentMovementDirection = new Vector3(currentMovementDirection.x, -currentMovementDirection.y, currentMovementDirection.z);
        }
    }
    
    void UpdateActionState(ActionStates state)
    {
        currentState = state;

        switch (currentState)
        {
            case ActionStates.GrowUp:
                StartCoroutine(DoGrowUpOperations());
                // StartCoroutine runs DoGrowUpOperations up to its first yield at once, so the
                // count is already raised when this refresh runs.
                UIManager.Instance.RefreshChainReactionLabel();
                break;
            
            case ActionStates.Destroy:
                DoDestroyOperations();
                break;
            default:
                break;
        }
    }
    
    IEnumerator DoGrowUpOperations()
    {
        LevelManager.Instance.IncreaseReactionedNoteCount();
        SoundManager.Instance.PlayNoteSound(audio);
        animation.Play("animGrowUp");
        
        // Retagging marks the note as part of the chain: other notes react to it, this note
        // ignores further contacts, and GameManager waits while any note carries the tag.
        transform.tag = "Growing";
        
        // Waits for the grow clip's length before destroying the note, so it stays in the scene
        // and tagged for that whole time.
        yield return new WaitForSeconds(animation["animGrowUp"].length);
        
        UpdateActionState(ActionStates.Destroy);
    }
    
    void DoDestroyOperations()
    {
        Destroy(gameObject);
    }
        
    internal void OnTriggerEnter(Collider col)
    {
        // Plain notes ignore each other; only the player object or a growing note starts a
        // reaction.
        if (col.tag != "Player" && col.tag!="Growing")
            return;

        // Keeps a note that is already growing from starting a second grow coroutine and counting
        // twice.
        if(transform.tag != "Growing")UpdateActionState(ActionStates.GrowUp);
    }    
}
