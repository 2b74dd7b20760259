using UnityEngine;

/// <summary>
/// Switches the texture of the attached renderer between the normal, hover, down
/// and pop images and sends a message to a target object when the button is pressed.
/// </summary>
[AddComponentMenu("UI Components/Imagemap Button Control")]
public class ImagemapButtonControl : MonoBehaviour {
	
	//Variables used to control the state of this object
	private enum states{
		normal,
		hover,
		down,
		pop1,
		pop2,
		runCommand}	//Display pop1, wait until pop2, run command, then go to normal
	
	//This is the GameObject that the messeageOnPress message is sent to
	public GameObject targetObject = null;
	
	//This is the message string that is sent when the button state
	//triggers a 'Run Command' including the pop 1 and pop 2 states.
	public string messageOnPress = string.Empty;
	
	//This is the argument for the message - Use this for controlling
	//a specific programmer designated state for buttons that must
	//track more than one state. This also only works with functions
	//that take one string argument.
	public string messageArgument1 = string.Empty;
	
	//These are the textures shown for each button state
	public Texture buttonNormalImage;
	public Texture buttonDownImage;
	public Texture buttonHoverImage;
	public Texture buttonPopImage_1;
	public Texture buttonPopImage_2;
	
	//This bool tells the button to play the two pop images after
	//being released before running the command
	public bool usePopImage = false;
	
	//This is currently unused
	public bool isDialogButton = false;
	
	//This is currently unused
	public GameObject buttonDisplayTarget;
	
	//These are the colors for the texture index text that are controlled
	//int the inspector
	public Color normalTextColor = Color.black;
	public Color hoverTextColor = Color.blue;
	public Color downTextColor = Color.red;
	
	//Private control vars
	private float buttonEventDelay;
	private int buttonHoverIndex;
	private int buttonNormalIndex;
	private int buttonDownIndex;
	private int buttonPopImage_1Index;
	private int buttonPopImage_2Index;
	private float nextEventTime = 0f;
	private states currentState = states.normal;
	private states nextState = states.normal;
	private bool toggleEventOnNextNormal = false;
	
	void Start(){
		
		//If the button normal texture doesn't exit, take it from the renderer
		if (buttonNormalImage == null && renderer != null){
			buttonNormalImage = renderer.material.GetTexture("_MainTex");
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		// A pending event fires on the first frame after its time. Clearing nextEventTime first
		// matters because onStateChange ignores requests while it is above zero.
		if (nextEventTime > 0 && Time.time > nextEventTime){
			nextEventTime = 0;
			onStateChange (nextState);
		}
	}
	//This function handles switching the button image between modes and triggering actions
	//Seen from the 'togglePopImage'(which has a delay) and 'runningCommand' Switch Cases
	void onStateChange (states newState){
		
		//Exit if we are already in the new state, or are waiting for a new action.
		if (newState == currentState || nextEventTime > 0){
			return;
		}
		
		switch (newState){
			case states.normal:
				
				//Display the normal button image
				if (renderer != null){
					renderer.material.SetTexture("_MainTex",buttonNormalImage);
				}
				
				// A release with no pop images arrives here through the delayed normal event. The
				// command then runs one delay later and the button returns to normal.
				if (toggleEventOnNextNormal == true){
					toggleEventOnNextNormal = false;
					nextState = states.runCommand;
					nextEventTime = Time.time + buttonEventDelay;
				}
				else{
					nextState = states.normal;
				}
			break;
			
			case states.hover:
				
				//Display the hover button image
				if (renderer != null){
					renderer.material.SetTexture("_MainTex",buttonHoverImage);
				}
				
				// If the pointer is over the button when the pending release is handled, the
				// command still runs from the hover state.
				if (toggleEventOnNextNormal == true){
					toggleEventOnNextNormal = false;
					nextState = states.runCommand;
					nextEventTime = Time.time + buttonEventDelay;
				}
				
			break;
			
			case states.down:
				
				//Play the click noise.
				//Check if the player exists in the scene before attempting to find its component script.
				
				GameObject audioObject = GameObject.Find("Audio Player");
				if (audioObject != null) {
					// The component is assumed to be on the object found by name. If it is
					// missing, GetComponent returns null and this call throws.
					AudioController audioController = GameObject.Find("Audio Player").GetComponent<AudioController>();
					audioController.playSound(audioController.buttonPress);
				}
				
				//Display the down button image
				if (renderer != null){
					renderer.material.SetTexture("_MainTex",buttonDownImage);
				}
			break;
			
			case states.pop1:
				
				//Display the next (2nd in a two frame animation) stage
				//of the down button image. This is only enabled with
				//'usePopImage' is true.
				if (renderer != null){
					renderer.material.SetTexture("_MainTex",buttonPopImage_1);
				}
				
				//Animation logic for the two stage button animations and the delay for the messages
				nextState = states.pop2;
				nextEventTime = Time.time + buttonEventDelay;
				
			break;
			
			case states.pop2:
				
				//Displays the final 'popped back out' stage of the
				//pop animation
				if (renderer != null){
					renderer.material.SetTexture("_MainTex",buttonPopImage_2);
				}
				
				//Send the next SwitchCase 'runningCommand' to run and the delay for the messages
				nextState = states.runCommand;
				nextEventTime = Time.time + buttonEventDelay;
				
			break;
			
			case states.runCommand:
				
				//Run the SendMessage command
				if (messageOnPress != string.Empty){
					if (messageArgument1 != string.Empty){
						targetObject.SendMessage(messageOnPress,messageArgument1);
					}else{
						targetObject.SendMessage(messageOnPress);
					}
				}
				
				//Go back to the normal state with a delay for the messages
				nextState = states.normal;
				nextEventTime = Time.time + buttonEventDelay;
				
			break;
			
		} //switch (newState)
		
		// This is recorded even for states that schedule no follow-up, such as down and hover.
		currentState = newState;
	}
	
	void OnMouseDown(){
		if (currentState == states.normal || currentState == states.hover){
			//Display the Down Button Image
			if (nextState != states.runCommand){
				onStateChange(states.down);
			}
		}
	}
	
	public void OnMouseOver() 
	{
		if (currentState == states.normal){
			//Display the hover button image
			if (nextState != states.runCommand){
				onStateChange(states.hover);
			}
		}
	}
	
	/// <summary>
	/// Only a press that began on this button counts, so dragging onto it and releasing does
	/// nothing.
	/// </summary>
	void OnMouseUp(){
		if (currentState == states.down){
			if (usePopImage == true){
				//Display the Up Button Image
				nextState = states.pop1;
			}else{
				nextState = states.normal;
				toggleEventOnNextNormal = true;
			}
			
			// Setting this schedules the next state. It also locks out hover and exit changes
			// until that state is applied.
			nextEventTime = Time.time + buttonEventDelay;
		}
	}
	
	void OnMouseDrag(){
	}
	
	
	public void OnMouseExit() 
	{
		// If an event is pending, this request is dropped and the scheduled sequence continues.
		onStateChange(states.normal);
	}
	

}
