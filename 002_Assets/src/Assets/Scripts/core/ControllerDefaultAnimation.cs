using UnityEngine;
using System.Collections;

//This class is used for the simplest animation playing
// after some random time.


[System.Serializable]
public class ControllerDefaultAnimation : MonoBehaviour
{
    public virtual IEnumerator Start()
    {
        if (animation)
        {
            // The integer overload gives 0, 1 or 2 seconds, so instances start their animations
            // out of step.
            float randomValue = Random.Range(0, 3);
            yield return new WaitForSeconds(randomValue);
            animation.Play();
        }

    }
    public virtual void Main()
    {
    }
}
