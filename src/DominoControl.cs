/*
 * On a collision with an object tagged Player, switches that object into ragdoll by calling
 * TurnOnRagdoll(false). It uses RagdollSwitchTest when present, otherwise RagdollSwitch_AI, and
 * does nothing if the player has neither.
 */
using UnityEngine;

public class DominoControl : MonoBehaviour {

	void OnCollisionEnter(Collision collision){

		if(collision.gameObject.tag == "Player"){
			if(collision.gameObject.GetComponents<RagdollSwitchTest>().Length > 0	)
				collision.gameObject.GetComponent<RagdollSwitchTest>().TurnOnRagdoll (false);
			else if(collision.gameObject.GetComponents<RagdollSwitch_AI>().Length > 0)
				collision.gameObject.GetComponent<RagdollSwitch_AI>().TurnOnRagdoll (false);
		}
	}
}
