/*
 * Plays footsteps on a timer while not stopped. When Time.time passes the last step plus the
 * current delay, a ray is cast 4 units down and a random sound is played for the hit surface's
 * tag. SetRunDelay and SetWalkDelay pick the interval and start stepping, and Stop pauses them.
 */
using UnityEngine;

public class StepsImitation : MonoBehaviour
{
    public float runDelay = 0.25f;
    public float walkDelay = 0.5f;

    /// <summary>
    /// Starts stopped, so no steps play until a delay setter is called.
    /// </summary>
    public bool isStoped = true;

    StringSet empty = new StringSet();

    public PlaySound playSound;
    
    public float curDelay = 0;
    float stepLast = 0;

    private void Start()
    {
        // Resets the delay to walking, replacing any value set on curDelay in the inspector.
        curDelay = walkDelay;
    }

    private void Update()
    {
        if (!isStoped) {
            float cTime = Time.time;
            // Uses scaled time. For example, walking with the last step at 2.0 gives the next at
            // 2.5, and while timeScale is 0 no steps occur.
            if (cTime >= stepLast+curDelay) {
                MakeStep();
                // stepLast takes the frame time, not last plus delay, so any lateness of a frame
                // carries into the next interval.
                stepLast = cTime;
            }
        }
    }

    public void MakeStep() {
        StepCastAndPlay();
    }

    public void SetRunDelay() {
        curDelay = runDelay;
        isStoped = false;
    }
    public void SetWalkDelay() {
        curDelay = walkDelay;
        isStoped = false;
    }
    public void Stop() {
        isStoped = true;
    }
    Ray tmpRay;

    StringSet _floorTags;
    StringSet floorTags {
        get {
            if (_floorTags == null) {
                _floorTags = new StringSet();
                _floorTags.Add("Grass");
                _floorTags.Add("Stairs");
                _floorTags.Add("Floor");
                _floorTags.Add("FloorB");
            }
            return _floorTags;
        }
    }


    public void StepCastAndPlay() {
        tmpRay.origin = transform.position;
        tmpRay.direction = Vector3.down;
        // A miss within 4 units or a tag outside the four cases plays nothing.
        if (Physics.Raycast(tmpRay,out RaycastHit hit,4)) {
            string tag = hit.collider.tag;
            switch (tag) {
                case "Grass": {
                    playSound.PlayRand("grass");
                } break;
                case "Stairs": {
                    playSound.PlayRand("stairs");
                } break;
                case "Floor": {
                    playSound.PlayRand("floor");
                } break;
                case "FloorB": {
                    playSound.PlayRand("floorB");
                } break;
            }
        }
    }
}
