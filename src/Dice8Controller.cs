/*
 * Drives an eight-sided die through a state machine: it spins in place with frozen position, falls
 * under gravity when clicked, and once it lands on the object named Table and stops, shows the
 * upward face in the UI text. Start, and every click that does not throw, calls resetDice to
 * return it to its start position and spinning. A face still unreadable three seconds after
 * landing shows x and sets the error state.
 */
using UnityEngine;

public class Dice8Controller : MonoBehaviour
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
            
            // Integer Random.Range excludes its upper bound, so each multiplier is 1 to 4; with
            // velocity 5 each axis turns 5 to 20 degrees per frame.
            int vx = 1 * Random.Range(1, 5);
            int vy = 1 * Random.Range(1, 5);
            int vz = 1 * Random.Range(1, 5);

            transform.Rotate(velocity * vx, velocity * vy, velocity * vz);
            guiDisplay.text = string.Empty;
        }
        else if (state == States.thrown)
        {
            int valueZ /*top*/ = getDiceValue();

            if (isMoving() == false && valueZ > 0)
            {
                guiDisplay.text = valueZ.ToString();
                state = States.finished;
            }

            // Timeout counts from the Table contact; the error state is left only by a click,
            // which resets the die.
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
        // any nonzero displacement since the previous sample counts as moving.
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
        // Only position is frozen, so Update can still rotate the die while it spins.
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

        // Only the first Table contact after a throw counts; resetting the timers here makes
        // isMoving report moving until its first 0.05 second sample.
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
        // Each dot product is one component of world up in the die's local axes, rounded to one
        // decimal. A face matches when two components are plus or minus 0.6 and 0.8 and the third
        // is within 0.2 of zero; for example, forward 0.6, right 0.8, up 0.1 gives 1. Anything
        // else returns 0.
        double xForward = System.Math.Round(Vector3.Dot(transform.forward, Vector3.up), 1);
        double xRight = System.Math.Round(Vector3.Dot(transform.right, Vector3.up), 1);
        double xUp = System.Math.Round(Vector3.Dot(transform.up, Vector3.up), 1);

        if (xForward == 0.6 && xRight == 0.8 && System.Math.Abs(xUp) <= 0.2 )
        {
            return 1;
        }
        if (xForward == -0.6 && xUp == -0.8 && System.Math.Abs(xRight) <= 0.2)
        {
            return 2;
        }
        if (xForward == -0.6 && xRight == 0.8 && System.Math.Abs(xUp) <= 0.2)
        {
            return 3;
        }
        if (xForward == 0.6 && xUp == -0.8 && System.Math.Abs(xRight) <= 0.2)
        {
            return 4;
        }
        if (xForward == -0.6 && xUp == 0.8 && System.Math.Abs(xRight) <= 0.2)
        {
            return 5;
        }
        if (xForward == 0.6 && xRight == -0.8 && System.Math.Abs(xUp) <= 0.2)
        {
            return 6;
        }
        if (xForward == 0.6 && xUp == 0.8 && System.Math.Abs(xRight) <= 0.2)
        {
            return 7;
        }
        if (xForward == -0.6 && xRight == -0.8 && System.Math.Abs(xUp) <= 0.2)
        {
            return 8;
        }

        return 0;
    }


}
