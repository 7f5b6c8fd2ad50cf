/*
 * Keeps one goal's score and tells treasure tokens when they enter or leave its trigger.
 * ScorePoint raises the score, refreshes the child ScoreDisplay, and reports the score to the
 * PlayerControl on the object tagged GameController, identified by this goal's GameObject. Start
 * must have run first, since both references are found there.
 */
using UnityEngine;

public class GoalCylinderScript : MonoBehaviour
{
    GameObject controller;
    int score;
    ScoreDisplay scoreDisplayScript;

	// Use this for initialization
	void Start ()
    {
        controller = GameObject.FindGameObjectWithTag("GameController");
        scoreDisplayScript = GetComponentInChildren<ScoreDisplay>();
	}

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        // Checks that the entering object carries a TreasureTroveToken before calling it, so other
        // colliders are ignored.
        if(other.gameObject.GetComponents<TreasureTroveToken>().Length > 0)
        {
            other.gameObject.GetComponent<TreasureTroveToken>().SetTroveCylinder(this.gameObject);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.GetComponents<TreasureTroveToken>().Length > 0)
        {
           other.gameObject.GetComponent<TreasureTroveToken>().LeaveTroveCylinder();
        }
    }

    public void ScorePoint()
    {
        score++;
        scoreDisplayScript.UpdateDisplay(score);
        controller.GetComponent<PlayerControl>().SetPlayerMenuScore(this.gameObject, score);
    }
}
