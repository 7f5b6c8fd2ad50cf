/*
 * Awards a point through the ScoreCounter once this object has stayed inside the goal zone for one
 * continuous second. The zone is a height band from -96 to -85.972, combined with a horizontal
 * distance under 12 from the goal cylinder. Leaving the zone at any moment resets the timer, and
 * each award also resets it, so the next point needs another full second.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class CubeGoalCheck : MonoBehaviour
{

    public GameObject goalCylinder;
    public GameObject scoreCounter;
    private ScoreCounter scoreCounterScript;

	// Use this for initialization
	void Start ()
	{
	    scoreCounterScript = scoreCounter.GetComponent<ScoreCounter>();
	    upperBound = -85.972f;
	    lowerBound = -96f;
	}

    private float upperBound;
    private float lowerBound;

    private Vector3 dummyPos;

    private float timer;

	// Update is called once per frame
	void Update () {
	    if (this.transform.position.y <= upperBound && this.transform.position.y >= lowerBound)
	    {
	        dummyPos = this.transform.position;

	        // The height is matched to the cylinder's, so the distance test below measures only
	        // horizontal separation.
	        dummyPos.y = goalCylinder.transform.position.y;


            if ((dummyPos-goalCylinder.transform.position).magnitude < 12.0f)
            {
                
                timer += Time.deltaTime;

            }
	        else
	        {
	            timer = 0;
	        }
	    }
	    else
	    {
	        timer = 0;
	    }

	    // After scoring, the timer restarts at zero, so a body resting in the goal earns one point
	    // per second.
	    if (timer >= 1.0f)
	    {
            scoreCounterScript.IncrementScore();
	        timer = 0;
	    }

        
	}
}
