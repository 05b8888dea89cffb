/*
 * Drives a six-sided die through a state machine: clicks alternate between releasing the spinning
 * die under gravity and resetting it to its start position. After the die lands on the object
 * named Table and comes to rest, the upward face is shown in the UI text, or x if no face is
 * readable three seconds after landing.
 */
using UnityEngine;

public class DiceController : MonoBehaviour
{
    public int velocity;
    public States state;
    public enum States
    {
        start,
        spinning,
        throwing,
        thrown,
        finished,
        error
    }
    
    public UnityEngine.UI.Text guiDisplay;
    public AudioClip spinning;
    public AudioClip thrown;

    private Vector3 lastPosition;
    private float firstCheckTime = 0f;
    private float lastCheckTime = 0f;
    private Vector3 resetPos;
    private bool lastCheckValue = true;


    void Start()
    {
        resetPos = GetComponent<Rigidbody>().position;
        state = States.start;
        resetDice();
    }

    void Update()
    {
        if (state == States.spinning)
        {
            
            // Integer Random.Range excludes its upper bound, so each axis multiplier is 1 to 4,
            // giving velocity to four times velocity degrees per frame.
            int vx = 1 * Random.Range(1, 5);
            int vy = 1 * Random.Range(1, 5);
            int vz = 1 * Random.Range(1, 5);

            transform.Rotate(velocity * vx, velocity * vy, velocity * vz);
            guiDisplay.text = string.Empty;
        }
        else if (state == States.thrown)
        {
            int valueZ /*top*/ = getDiceValue();

            // Finishing needs both rest and a recognised face; a die still rolling stays thrown
            // and is checked again next frame.
            if (isMoving() == false && valueZ > 0)
            {
                guiDisplay.text = valueZ.ToString();
                state = States.finished;
            }

            if ((valueZ <= 0) && (firstCheckTime + 3 <= Time.time) && state == States.thrown)
            {
                guiDisplay.text = ("x");
                state = States.error;
            }
        }
    }

    /// <summary>
    /// Determine if the dice is moving.
    /// </summary>
    /// <returns>True if the dice is moving, false otherwise.</returns>
    private bool isMoving()
    {
        // Samples position at most every 0.05 seconds and returns the cached answer in between;
        // any nonzero displacement counts as moving.
        if (lastCheckTime + 0.05f <= Time.time)
        {
            lastCheckTime = Time.time;

            Vector3 vDistance = transform.position - lastPosition;
            lastPosition = transform.position;

            lastCheckValue = vDistance.magnitude > 0f;
        }

        return lastCheckValue;
    } 

    // A click on the die's collider throws it, or resets it once thrown.
    void OnMouseDown()
    {
        throwDice();
    }

    private void throwDice()
    {
        if (state == States.spinning)
        {
            // Constraints are cleared and the spin sound stops looping; the die keeps whatever
            // rotation it had when clicked.
            state = States.throwing;
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            GetComponent<Rigidbody>().useGravity = true;
            GetComponent<AudioSource>().clip = null;
            GetComponent<AudioSource>().loop = false;
        }
        else
        {
            resetDice();
        }
    }

    private void resetDice()
    {
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;
        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<Rigidbody>().position = resetPos;
        GetComponent<AudioSource>().loop = true;
        GetComponent<AudioSource>().clip = spinning;
        GetComponent<AudioSource>().Play();
        state = States.spinning;
    }


    void OnCollisionEnter(Collision col)
    {

        // Only the first Table contact after a throw counts; these timers start the three second
        // timeout and make isMoving report moving until its first sample.
        if (state == States.throwing && col.gameObject.name == "Table")
        {
            state = States.thrown;
            lastCheckTime = Time.time;
            lastCheckValue = true;
            firstCheckTime = Time.time;
            lastPosition = transform.position;
            GetComponent<AudioSource>().PlayOneShot(thrown);
        }
    }



    /// <summary>
    /// Determine the value of the dice.
    /// </summary>
    /// <returns>The value of the dice.</returns>
    private int getDiceValue()
    {
        // World up projected onto each local axis; the first axis within about 25 degrees of
        // vertical (cosine above 0.9) picks the face, for example forward up gives 1 and forward
        // down gives 6. A die tilted further on every axis returns 0.
        float xForward = Vector3.Dot(transform.forward, Vector3.up);
        float xRight = Vector3.Dot(transform.right, Vector3.up);
        float xUp = Vector3.Dot(transform.up, Vector3.up);

        if (xForward > 0.9f)
        {
            return 1;
        }
        if (xForward < -0.9f)
        {
            return 6;
        }
        if (xRight > 0.9f)
        {
            return 3;
        }
        if (xRight < -0.9f)
        {
            return 4;
        }
        if (xUp > 0.9f)
        {
            return 5;
        }
        if (xUp < -0.9f)
        {
            return 2;
        }

        return 0;
    }


}
