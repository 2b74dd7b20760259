/*
 * Shows one randomly chosen trail for a source object and stretches it to a length given in
 * seconds. GenerateTrail hides every trail, finds the MusicEventHandler on its first call, primes
 * the chosen trail's TrailCollisionDetector, then sizes and lifts the trail while it is detached
 * from its parent.
 */
using UnityEngine;

public class TrailController : MonoBehaviour 
{
    public Transform chosenTrailObj;
    public GameObject sourceObject;
    public Transform[] trails = new Transform[1];
    public MusicEventHandler eventHandler;

    private bool hasBeenSetup = false;

    private void Setup()
    {
        GameObject handlerObj = GameObject.Find("EventHandler");
        eventHandler = handlerObj.GetComponent<MusicEventHandler>();
        Debug.LogWarning("EventHandlerObj = " + handlerObj + " and EventHandlerScript = " + eventHandler);

        // This is set even when no handler component was found, so later calls never retry and
        // trails are not resized.
        hasBeenSetup = true;
    }

    public void GenerateTrail(GameObject sourceObjectTarget, float lengthInSeconds)
    {
        ResetTrails();

        if (!hasBeenSetup)
            Setup();

        // The int overload of Random.Range excludes its maximum, giving 0 to trails.Length - 1.
        int chosenTrail = Random.Range(0, trails.Length);
        chosenTrailObj = trails[chosenTrail];

        chosenTrailObj.gameObject.SetActiveRecursively(true);

        TrailCollisionDetector detectorScript = chosenTrailObj.GetComponent<TrailCollisionDetector>();
        detectorScript.trailSyncStarted = true;
        detectorScript.isRackingUpScore = false;

        detectorScript.sourceObject = sourceObjectTarget;
        sourceObject = sourceObjectTarget;

        Transform trailParent = chosenTrailObj.transform.parent;
        // While detached, localScale equals world scale, so the length ignores the parent's scale;
        // reparenting later keeps the world transform.
        chosenTrailObj.transform.parent = null;


        if (eventHandler != null)
        {
            Debug.Log("Trail Resizing params: " + eventHandler.eventSpeedPerSecond + " , " + lengthInSeconds);

            // E.g. 4 units per second over 2.5 seconds gives a z scale of 10.
            float ySize = eventHandler.eventSpeedPerSecond * lengthInSeconds;
            Debug.Log("ySize = " + ySize);

            chosenTrailObj.transform.localScale = new Vector3(chosenTrailObj.transform.localScale.x,
                chosenTrailObj.transform.localScale.y,
                ySize);
        }

        // Bounds are read after scaling, so the lift is half the new world-space height.
        float meshOffsetToUse = chosenTrailObj.transform.renderer.bounds.size.y / 2.0f;

        chosenTrailObj.transform.position = new Vector3(chosenTrailObj.transform.position.x,
            chosenTrailObj.transform.position.y + meshOffsetToUse,
            chosenTrailObj.transform.position.z);

		chosenTrailObj.transform.parent = trailParent;
    }

    public void ResetTrails()
    {
        for (int i = 0; i < trails.Length; i++)
        {
            trails[i].gameObject.active = false;
        }
    }
}
