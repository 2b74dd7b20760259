/*
 * Moves the object that drops items horizontally, using a pattern chosen from the game type string
 * at Start. Start first derives minX and maxX from the camera's 15% and 85% viewport points, then
 * picks the mode and pattern and places the object with setFirstPosition. After that, the
 * BackandForth pattern moves every frame in Update, while the column patterns move one step each
 * time UpdatePosition is called. lastColumn and movingRight carry the column patterns' state
 * between calls.
 */
using UnityEngine;

public class SpawnerMover : MonoBehaviour 
{
	public enum MoverType{BackandForth, ThreeColumnBackAndForth, ThreeColumnRandom, FourColumnBackAndForth, FourColumnRandom, CompletelyRandom};
	
	
	float backAndForthSpeed = 40;
	float minX;
    float maxX;
    public bool firstPositionSet = false;
	bool movingRight;
	public AudioSource musicPlayer;
    public Camera mainSceneCamera;
    public MoverType easyDropperStyle = MoverType.ThreeColumnBackAndForth;
    public MoverType mediumDropperStyle = MoverType.FourColumnBackAndForth;
    public MoverType hardDropperStyle = MoverType.FourColumnRandom;
    MoverType currentMoverType = MoverType.CompletelyRandom;
    int lastColumn = 0;
    void Start () 
	{
        SetupMoverLimitations();
        // The comparison ignores case, so "Pong" and "pong" both pick Pong mode; unrecognised
        // types fall back to Normal with four-column back-and-forth.
        if (GamePlayEventController.gameType.ToLower() == "normal")
        {
            GamePlayMode.CurrentMode = GamePlayMode.Mode.Normal;
            currentMoverType = MoverType.FourColumnBackAndForth;
        }
        else if (GamePlayEventController.gameType.ToLower() == "random")
        {
            GamePlayMode.CurrentMode = GamePlayMode.Mode.Normal;
            currentMoverType = MoverType.FourColumnRandom;
        }
        else if (GamePlayEventController.gameType.ToLower() == "pong")
        {
            GamePlayMode.CurrentMode = GamePlayMode.Mode.Pong;
            currentMoverType = MoverType.FourColumnRandom;
        }
        else
        {
            GamePlayMode.CurrentMode = GamePlayMode.Mode.Normal;
            currentMoverType = MoverType.FourColumnBackAndForth;
        }
        setFirstPosition();
	}
	
	
    /// <summary>
    /// Sets the starting state for the current pattern, then moves once through UpdatePosition.
    /// Random.Range with ints excludes the upper bound, so Range(0, 3) gives a starting column of
    /// 0, 1 or 2, and Range(0, 2) gives 0 or 1.
    /// </summary>
    public void setFirstPosition()
    {
        firstPositionSet = true;

        switch (currentMoverType)
        {
            case MoverType.CompletelyRandom:
                transform.position = new Vector3(UnityEngine.Random.Range(minX, maxX), transform.position.y, transform.position.z);
                break;
            case MoverType.BackandForth:
                transform.position = new Vector3(UnityEngine.Random.Range(minX, maxX), transform.position.y, transform.position.z);
                break;
            case MoverType.ThreeColumnRandom:
                Debug.Log("This dropper type isnt ready yet.");
                break;
            case MoverType.ThreeColumnBackAndForth:
                lastColumn = UnityEngine.Random.Range(0, 2);
                break;
            case MoverType.FourColumnRandom:
                lastColumn = UnityEngine.Random.Range(0, 3);
                break;
            case MoverType.FourColumnBackAndForth:
                lastColumn = UnityEngine.Random.Range(0, 3);
                break;
        }
        UpdatePosition();
    }
	
	
	/// <summary>
	/// Only the continuous BackandForth pattern moves every frame.
	/// </summary>
	void Update()
	{
		if(currentMoverType == MoverType.BackandForth)
			UpdatePosition();
	}
	
	/// <summary>
	/// Advances the current pattern by one step.
	/// </summary>
	public void UpdatePosition()
	{
		switch(currentMoverType)
		{
            case MoverType.CompletelyRandom:
			    MoveBackAndForthRandomly();
			    break;
            case MoverType.BackandForth:
			    MoveBackAndForth(backAndForthSpeed);
			    break;
            case MoverType.ThreeColumnRandom:
                Debug.Log("This dropper type isnt ready yet.");
			    break;
            case MoverType.ThreeColumnBackAndForth:
			    ThreeColumnBackAndForth();
			    break;
            case MoverType.FourColumnRandom:
			    FourColumnRandom();
			    break;
            case MoverType.FourColumnBackAndForth:
                FourColumnBackAndForth();
			    break;
		}
	}
	
	void SetupMoverLimitations()
	{
        // The drop range is limited to the middle 70% of the screen width, between the 15% and 85%
        // viewport points.
        Vector3 DropBoundaryMin = mainSceneCamera.ViewportToWorldPoint(new Vector3(.15f, 0, 0));
        Vector3 DropBoundaryMax = mainSceneCamera.ViewportToWorldPoint(new Vector3(.85f, 0, 0));
		minX =  DropBoundaryMin.x;
		maxX =  DropBoundaryMax.x; 
	}
	
	
    /// <summary>
    /// Jumps to a random x within the drop range, but only while music is playing.
    /// </summary>
    void MoveBackAndForthRandomly()
    {
        if (musicPlayer.isPlaying)
        {
            transform.position = new Vector3(UnityEngine.Random.Range(minX, maxX), transform.position.y, transform.position.z);
        }
    }

	/// <summary>
	/// Moves by speed world units per call, without frame-time scaling, and only while music is
	/// playing. Reaching a bound flips direction on that call without moving, so the object can
	/// pass a bound by up to one step.
	/// </summary>
	void MoveBackAndForth(float speed)
	{
        if (musicPlayer.isPlaying)
        {
            if (movingRight)			// if we are traveling to the right on the screen
            {
                if (transform.position.x < maxX)
                {
                    transform.position = new Vector3(transform.position.x + speed, transform.position.y, transform.position.z);
                }
                else
                {
                    movingRight = !movingRight;
                }
            }
            else						// we are traveling to the left on the screen
            {
                if (transform.position.x > minX)
                {
                    transform.position = new Vector3(transform.position.x - speed, transform.position.y, transform.position.z);
                }
                else
                {
                    movingRight = !movingRight;
                }
            }
        }
	}
	
	/// <summary>
	/// Picks one of four fixed x positions (-105, -30, 30, 105) from an int roll of 1 to 99: 1–24,
	/// 25–49, 50–74 and 75–99. If the roll lands on lastColumn, it calls itself to roll again, so
	/// the same column is never chosen twice in a row; for example, with lastColumn 1 a roll of 30
	/// is rerolled.
	/// </summary>
	void FourColumnRandom()
	{
		Vector3 minDropLineLocation 	= Camera.main.ViewportToWorldPoint(new Vector3(0.4f, 0, 0));
		Vector3 maxDropLineLocation 	= Camera.main.ViewportToWorldPoint(new Vector3(0.6f, 0, 0));
		Vector3 BarOne 					= new Vector3(-105f, transform.position.y, transform.position.z);
        Vector3 BarTwo 					= new Vector3(-30f, transform.position.y, transform.position.z);
        Vector3 BarThree 				= new Vector3(30f, transform.position.y, transform.position.z);
        Vector3 BarFour 				= new Vector3(105, transform.position.y, transform.position.z);
        float chance 					= UnityEngine.Random.Range(1, 100);
        if (chance >= 1 && chance < 25 && lastColumn != 0)
        {
            lastColumn = 0;
            transform.position = BarOne;
        }
        else if (chance >= 25 && chance < 50 && lastColumn != 1)
        {
            lastColumn = 1;
            transform.position = BarTwo;
        }
        else if (chance >= 50 && chance < 75 && lastColumn != 2)
        {
            lastColumn = 2;
            transform.position = BarThree;
        }
        else if (chance >= 75 && chance < 101 && lastColumn != 3)
        {
            lastColumn = 3;
            transform.position = BarFour;
        }
        else
        {
            FourColumnRandom();
        }
	}
    /// <summary>
    /// lastColumn holds the next column to visit. Starting at 0 and moving right, the visits run 0,
    /// 1, 2, 3, 2, 1, 0, 1, and so on; both end columns flip movingRight and set the column next to
    /// them.
    /// </summary>
    void FourColumnBackAndForth()
    {
        Vector3 minDropLineLocation = Camera.main.ViewportToWorldPoint(new Vector3(0.4f, 0, 0));
        Vector3 maxDropLineLocation = Camera.main.ViewportToWorldPoint(new Vector3(0.6f, 0, 0));
        Vector3 BarOne = new Vector3(-105f, transform.position.y, transform.position.z);
        Vector3 BarTwo = new Vector3(-30f, transform.position.y, transform.position.z);
        Vector3 BarThree = new Vector3(30f, transform.position.y, transform.position.z);
        Vector3 BarFour = new Vector3(105, transform.position.y, transform.position.z);
        if (movingRight)
        {
           if (lastColumn == 0)
            {
                transform.position = BarOne;
                lastColumn++;
            }
            else if (lastColumn == 1)
            {
                transform.position = BarTwo;
                lastColumn++;
            }
            else if (lastColumn == 2)
            {
                transform.position = BarThree;
                lastColumn++;
            }
			else if (lastColumn == 3) 
			{	
				transform.position = BarFour;
                movingRight = !movingRight;
				lastColumn = 2;
			}
        }
		else
		{
			if (lastColumn == 3)
            {
                transform.position = BarFour;
                lastColumn--;
            }
            else if (lastColumn == 2)
            {
                transform.position = BarThree;
                lastColumn--;
            }
            else if (lastColumn == 1)
            {
                transform.position = BarTwo;
                lastColumn--;
            }
			else if (lastColumn == 0) 
			{	
				transform.position = BarOne;
                lastColumn = 1;
                movingRight = !movingRight;
			}
		}
    }

    /// <summary>
    /// Three columns sit at minX, the centre of the main camera's view and maxX. The pattern steps
    /// 0, 1, 2, 1, 0, 1, and so on, flipping direction at each end in the same way as
    /// FourColumnBackAndForth.
    /// </summary>
    void ThreeColumnBackAndForth()
    {
        Vector3 minDropLineLocation = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0, 0));
        Vector3 BarOne = new Vector3(minX, transform.position.y, transform.position.z);
        Vector3 BarTwo = new Vector3(minDropLineLocation.x, transform.position.y, transform.position.z);
        Vector3 BarThree = new Vector3(maxX, transform.position.y, transform.position.z);
        if (movingRight)
        {
            if (lastColumn == 0)
            {
                transform.position = BarOne;
                lastColumn++;
            }
            else if (lastColumn == 1)
            {
                transform.position = BarTwo;
                lastColumn++;
            }
            else if (lastColumn == 2)
            {
                transform.position = BarThree;
                movingRight = !movingRight;
                lastColumn = 1;
            }
        }
        else
        {
            if (lastColumn == 2)
            {
                transform.position = BarThree;
                lastColumn--;
            }
            else if (lastColumn == 1)
            {
                transform.position = BarTwo;
                lastColumn--;
            }
            else if (lastColumn == 0)
            {
                transform.position = BarOne;
                lastColumn = 1;
                movingRight = !movingRight;
            }
        }
    }
}
