using UnityEngine;

/// <summary>
/// Controls sprite animation on offset-based material.
/// </summary>
sealed class SpriteAnimator : MonoBehaviour
{

    /// <summary>
    /// Animation mode options.
    /// </summary>
    internal enum AnimationModes
    {
        /// <summary>
        /// Once stops on the last frame, Default loops back to FirstFrame, and PingPong reverses at
        /// both ends.
        /// </summary>
        Once, Default, PingPong
    }
    
    // number of rows in original image
    [SerializeField]
    int rowCount;
    
    // number of columns in original image
    [SerializeField]
    int columnCount;
    
    //first frame value of row transfers
    [SerializeField]
    int firstFrame;

    //last frame value of row transfers
    [SerializeField]
    int lastFrame;

    //duration value of row transfers
    [SerializeField]
    float frameDuration_sec;

    [SerializeField]
    AnimationModes animMode;

    [SerializeField]
    bool playAutomatically;

    //offset of texture that controls sprite animation
    Vector2 offset = Vector2.zero;
    int frameStepDir = 1;
    /// <summary>
    /// Holds LastFrame offsets. Index 0 is the top-left cell, counting left to right and then down
    /// row by row.
    /// </summary>
    Vector2[] frameOffsetArray;
    Vector2 frameSize;
    int currentFrame;
    float passedTime;

    /// <summary>
    /// Sets row value with given value.
    /// </summary>
    /// <value>
    /// The row count.
    /// </value>
    internal int RowCount
    {
        get
        {
            return rowCount;
        }
        set
        {
            rowCount = value;
        }
    }
    
    /// <summary>
    /// Sets column count with given value.
    /// </summary>
    /// <value>
    /// The column count.
    /// </value>
    internal int ColumnCount
    {
        get
        {
            return columnCount;
        }
        set
        {
            columnCount = value;
        }
    }
    
    /// <summary>
    /// Sets first frame in specific animation order.
    /// </summary>
    /// <value>
    /// The first frame.
    /// </value>
    internal int FirstFrame
    {
        get
        {
            return firstFrame;
        }
        set
        {
            firstFrame = value;
        }
    }
    
    /// <summary>
    /// Sets last frame in specific animation order.
    /// </summary>
    /// <value>
    /// The last frame.
    /// </value>
    internal int LastFrame
    {
        get
        {
            return lastFrame;
        }
        set
        {
            lastFrame = value;
        }
    }
    
    /// <summary>
    /// Sets animation duration in seconds.
    /// </summary>
    /// <value>
    /// The frame duration_ sec.
    /// </value>
    internal float FrameDuration_Sec
    {
        get
        {
            return frameDuration_sec;
        }
        set
        {
            frameDuration_sec = value;
        }
    }
    
    /// <summary>
    /// Gets the current renderer.
    /// </summary>
    /// <value>
    /// The renderer.
    /// </value>
    Renderer Renderer
    {
        get
        {
            return renderer;
        }
    }
    
    /// <summary>
    /// Sets the current animation mode.
    /// </summary>
    /// <value>
    /// The animation mode.
    /// </value>
    internal AnimationModes AnimationMode
    {
        get
        {
            return animMode;
        }
        set
        {
            animMode = value;
        }
    }
    
    /// <summary>
    /// Sets whether play animation automatically or not.
    /// </summary>
    /// <value>
    /// <c>true</c> if play automatically; otherwise, <c>false</c>.
    /// </value>
    internal bool PlayAutomatically
    {
        get
        {
            return playAutomatically;
        }
        set
        {
            playAutomatically = value;
        }
    }
    
    
    void Awake()
    {
        FillFrameOffsetArray();
    }

    void Update()
    {
        UpdateFrame();
    }
    
    /// <summary>
    /// Prepare Frame Offset Array from given image, frame in offset order is same with variable numbering, from left to right the
    /// row of image is filled with frameOffsetArray from 0,0.
    /// </summary>
    void FillFrameOffsetArray()
    {
        // Each frame covers 1/columns by 1/rows of the texture. Four columns and two rows give
        // (0.25, 0.5).
        frameSize = new Vector2(1.0f / ColumnCount, 1.0f / RowCount);
        // Writes to sharedMaterial, so every renderer using this material shows the same scale and
        // the same frame.
        Renderer.sharedMaterial.SetTextureScale("_MainTex", frameSize);
        
        // If LastFrame exceeds rows times columns, the extra entries keep the zero offset, the
        // bottom-left cell.
        frameOffsetArray = new Vector2[LastFrame];
        
        int frameCounter = 0;
        
        // Starts from the top row because a texture offset y of 0 is the bottom. With 2 rows and 4
        // columns, frame 0 is at (0, 0.5) and frame 4 is at (0, 0).
        for (int q = RowCount - 1; q >= 0; q--)
        {
            for (int i = 0; i < ColumnCount; i++)
            {
                offset = new Vector2(frameSize.x * i, frameSize.y * q);
                
                frameOffsetArray[frameCounter] = offset;
                
                frameCounter++;
                
                // Stops after LastFrame entries, so an animation can use only part of the grid.
                if (frameCounter == LastFrame)
                    return;
            }
        }
        
   
    }
    
    /// <summary>
    /// Calls Play function of current animation type, if object is set playAutomatically. Function will automatically play.
    /// </summary>
    void UpdateFrame()
    {
        if (!PlayAutomatically)
            return;

        // Advances at most one frame per Update, so a frame duration shorter than the frame time
        // plays at frame rate. passedTime starts at 0.
        if (Time.time > passedTime + FrameDuration_Sec)
        {
            Play();
        }
    }

    /// <summary>
    /// Calls specific animation mode play functions with given animation type.
    /// </summary>
     internal void Play()
    {
        switch (AnimationMode)
        {
            case AnimationModes.Once:
                PlayAnimationOnce();
                break;  
                
            case AnimationModes.Default:
                PlayAnimationDefault();
                break;  
                
            case AnimationModes.PingPong:
                PlayAnimationPingPong();
                break;  

        }
    }

    /// <summary>
    /// Plays animation until it reach last frame value of given animation type.
    /// </summary>
    internal void PlayAnimationOnce()
    {
        // currentFrame stays at LastFrame after the final frame, so later calls do nothing.
        if(currentFrame == LastFrame)return;

        Renderer.sharedMaterial.SetTextureOffset("_MainTex", frameOffsetArray[currentFrame]);
        currentFrame++;
        passedTime = Time.time;
    }

    /// <summary>
    /// Plays animation by using default frame order from first frame to last frame, and vice-versa, result is a loop animation.
    /// </summary>
    internal void PlayAnimationDefault()
    {
        Debug.Log(currentFrame);
        Renderer.sharedMaterial.SetTextureOffset("_MainTex", frameOffsetArray[currentFrame]);
        currentFrame++;        
        // Wraps to FirstFrame, not 0, so earlier frames show only on the first pass. FirstFrame 2
        // and LastFrame 6 give 0,1,2,3,4,5,2,3,...
        if(currentFrame == LastFrame)currentFrame = FirstFrame;
        passedTime = Time.time;
    }

    /// <summary>
    /// Plays animation by using "ping pong" order, animation will continue with plays forwards then plays reverse.Thus, 
    /// result is a continuous loop.
    /// </summary>
    internal void PlayAnimationPingPong()
    {

        Renderer.sharedMaterial.SetTextureOffset("_MainTex", frameOffsetArray[currentFrame]);
        currentFrame += frameStepDir;
        // Reverses on LastFrame-1 and turns forward on FirstFrame. FirstFrame 0 and LastFrame 4
        // give 0,1,2,3,2,1,0,1,...
        if(currentFrame == LastFrame - 1)
        {
            frameStepDir = -1;
        }
        else if(currentFrame == FirstFrame)
        {
            frameStepDir = 1;
        }
        passedTime = Time.time;

    }
}
