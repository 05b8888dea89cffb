// A plain stand-in for the third-party Unity package DiceMaster, only the members the game's
// scripts use. Physics is not simulated: a thrown die settles after a second of scaled time.
using UnityEngine;
using UnityEngine.Events;

namespace DiceMaster
{
    /// <summary>
    /// A die that, once thrown, settles on a random face and reports it through onShowNumber.
    /// </summary>
    public class Dice : MonoBehaviour
    {
        public UnityEvent<int> onShowNumber = new UnityEvent<int>();
        public bool rolling;
        float timeLeft;

        /// <summary>
        /// Starts a roll; a throw during a roll starts it again, so one number is shown per roll.
        /// </summary>
        public void Throw()
        {
            rolling = true;
            timeLeft = 1f;
        }

        void Update()
        {
            if (rolling)
            {
                timeLeft -= Time.deltaTime;
                if (timeLeft <= 0f)
                {
                    rolling = false;
                    onShowNumber.Invoke(Random.Range(1, 7));
                }
            }
        }
    }

    /// <summary>
    /// Turns the die by a random amount on each axis.
    /// </summary>
    public class Spinner : MonoBehaviour
    {
        public void Trigger()
        {
            transform.Rotate(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360));
        }
    }

    /// <summary>
    /// Throws the Dice on the same object.
    /// </summary>
    public class Thrower : MonoBehaviour
    {
        public void Trigger()
        {
            GetComponent<Dice>().Throw();
        }
    }
}
