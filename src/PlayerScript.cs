/*
 * Turns the player's clicks into rivets and pairs them. A left click raycasts from the screen
 * centre, looks past player and AI bodies, and spawns a projectile that attaches itself to
 * whatever was hit. Each attached Projectile reports back through ProjectileHit, which holds the
 * first rivet in previousShot until a second one arrives. It then points the two rivets' Gravity
 * components at each other and turns gravity or ragdoll off on the riveted objects, depending on
 * whether each rivet is on a player, a movable body or a fixed one. DestroyRivetsOnRivetedObject
 * tears pairs down again, and right click or T/G switch the camera culling mask between two layer
 * views.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerScript : MonoBehaviour
{
	

	public GameObject cam;
	public GameObject projectile;
	GameObject deleting;
	RaycastHit hit;
	GameObject shoot;
	/// <summary>
	/// True only between the first and second ProjectileHit calls of a pair; ProjectileHit sets it
	/// on the first call and clears it after wiring the second.
	/// </summary>
	bool shotOne = false;
	/// <summary>
	/// First rivet of a pending pair; it is read only while shotOne is true and keeps pointing at
	/// the last first-rivet after the pair completes.
	/// </summary>
	public GameObject previousShot;
	public GameObject player;
	int x;
	GameObject currentShot;
	bool dummyBool;
	Gravity previousShotScript;
	Gravity projectileScript;
	RaycastHit hitInfo;
	GameObject dummyRivet;
	List<Gravity> offProjectiles = new List<Gravity>();
	/// <summary>
	/// Set through Pause; while true, Update ignores firing and right-click view switches, though T
	/// and G still change the mask.
	/// </summary>
	public bool paused = false;
	GameObject gameController;
	public GameObject pauseMenuCanvas;
	int gravMode;
	public int traditionalMode;
	GameObject dummyObject;
	public GameObject crosshairs;
	RaycastHit dummyHitInfo;

    // Use this for initialization
    void Start()
    {
        // The traditional mask is built as (2+1)<<10 = 3072, which is bits 10 and 11; its
        // complement renders every layer except 10 and 11.
        traditionalMode = 2;
        traditionalMode++;
        traditionalMode = traditionalMode << 10;
        traditionalMode = ~traditionalMode;

        // The gravity mask is ~(2<<10) = ~2048, which hides only layer 11, so this view shows
        // layer 10 while the traditional view hides it.
        gravMode = (2 << 10);
        gravMode = ~gravMode;

        gameController = GameObject.FindGameObjectWithTag("GameController");
    }

    // Update is called once per frame
    void Update()
    {
        // T and G sit outside the pause check, so they switch views even while paused.
        if (Input.GetKeyDown(KeyCode.T))
        {
            Camera.main.cullingMask = traditionalMode;
        }
        else if (Input.GetKeyDown(KeyCode.G))
        {
        	Camera.main.cullingMask = gravMode;
        }
        
        if(!paused) 
        {
			    // Uses a ray from the main camera's centre with no layer mask, so hitInfo is the
			    // first collider on screen, player and AI bodies included; a click at nothing
			    // fires nothing.
			    if (Input.GetKeyDown(KeyCode.Mouse0) && Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hitInfo, Mathf.Infinity))
		        {
		            // If the first hit is a player or AI body, RecursiveColliderFlicker casts
		            // again with those colliders switched off; it can return a hit with a null
		            // collider when nothing lies behind them.
		            if(hitInfo.collider.gameObject.GetComponents<playerMovementt>().Length > 0){
		            	hitInfo = RecursiveColliderFlicker();
		            }else if(hitInfo.collider.gameObject.GetComponents<AIMovement>().Length > 0){
		            	hitInfo = RecursiveColliderFlicker();
		            }
		            // Covers the case where the recast behind a body found nothing.
		            if (hitInfo.collider != null)
		            {
		                // The spawn rotation takes pitch from the camera, yaw from this object's
		                // transform and no roll.
		                dummyRivet = Instantiate(projectile, hitInfo.point, Quaternion.Euler(Camera.main.transform.eulerAngles.x, transform.eulerAngles.y, 0));
		                // A piranha tile is handed the rivet first; the rivet then attaches itself
		                // to the tile like any other target.
		                if(hitInfo.collider.gameObject.GetComponents<anim_piranha_tile>().Length > 0){
		                	hitInfo.collider.gameObject.GetComponent<anim_piranha_tile>().AttachRivet(dummyRivet, this.gameObject);
		                }
		                // AttachRivet records this object as the rivet's owner, which is how the
		                // rivet's later ProjectileHit call finds its way back here.
		                dummyRivet.GetComponent<Projectile>().AttachRivet(hitInfo.collider.gameObject, hitInfo.point, hitInfo.normal, this.gameObject);
		            }
		        }

		        // Right click flips the view only while grounded, and only when the mask exactly
		        // equals one of the two modes; with any other mask it does nothing. Crosshairs are
		        // hidden in the gravity view and shown in the traditional one.
		        if ((Input.GetKeyDown(KeyCode.Mouse1)) && (Camera.main.cullingMask == traditionalMode) && (player.GetComponent<playerMovementt>().IsGrounded()))
		        {
		            Camera.main.cullingMask = gravMode;
		            if (crosshairs != null)
		            {
		                crosshairs.SetActive(false);
		            }
		        }
		        else if ((Input.GetKeyDown(KeyCode.Mouse1)) && (Camera.main.cullingMask == gravMode) && (player.GetComponent<playerMovementt>().IsGrounded()))
		        {
		        	Camera.main.cullingMask = traditionalMode;
		            if (crosshairs != null)
		            {
		            	crosshairs.SetActive(true);
		            }
		        }
		}
    }

    public void LaunchRivet(){
		// Same as a click-fire but cast from cam rather than Camera.main, with no check for player
		// or AI bodies in the way; a cast at nothing fires nothing.
		if (!Physics.Raycast(cam.transform.position, cam.transform.forward, out hitInfo, Mathf.Infinity))
		{
			return;
		}
        dummyRivet = Instantiate(projectile, hitInfo.point, Quaternion.Euler(cam.transform.eulerAngles.x, transform.eulerAngles.y, 0));
        dummyRivet.GetComponent<Projectile>().AttachRivet(hitInfo.collider.gameObject, hitInfo.point, hitInfo.normal, this.gameObject);
        print(hitInfo.collider.gameObject);
    }

    /// <summary>
    /// Each Projectile calls this once it has attached, and the calls alternate. The first call
    /// stores the rivet; the second pairs it with the stored one and resets, so a third call starts
    /// a new pair. Example: rivets A then B set A.attractedTo = B and B.attractedTo = A, and a
    /// following C waits for a D.
    /// </summary>
    public void ProjectileHit(GameObject projectile)
    {
        offProjectiles.Add(projectile.GetComponent<Gravity>());

        if (shotOne == false)
        {
            previousShot = projectile;
            shotOne = true;
        }
        else
        {
            previousShotScript = previousShot.GetComponent<Gravity>();
            projectileScript = projectile.GetComponent<Gravity>();

            // A riveted piranha is freed from its constraints, and both it and the rivet are made
            // visible; the same is done for the previous rivet's target just below.
            if (projectile.GetComponent<Projectile>().rivetedObject.GetComponents<ANIM_Piranha_Attack>().Length > 0)
            {
                projectile.GetComponent<Projectile>().rivetedObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                projectile.GetComponent<Projectile>().rivetedObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
                projectile.GetComponent<MeshRenderer>().enabled = true;
            }
            if (previousShot.GetComponent<Projectile>().rivetedObject.GetComponents<ANIM_Piranha_Attack>().Length > 0)
            {
                previousShot.GetComponent<Projectile>().rivetedObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                previousShot.GetComponent<Projectile>().rivetedObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
                previousShot.GetComponent<MeshRenderer>().enabled = true;
            }
            // Only the previous rivet's panel is handled here. AttachRivet gives a fresh panel a
            // frozen, gravity-free Rigidbody, and completing the pair unfreezes it and lifts it
            // with an upward impulse of 5.
            if (previousShot.GetComponent<Projectile>().rivetedObject.tag == "Paneling")
            {
                previousShot.GetComponent<Projectile>().rivetedObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                previousShot.GetComponent<Projectile>().rivetedObject.GetComponent<Rigidbody>().useGravity = false;
                previousShot.GetComponent<Projectile>().rivetedObject.GetComponent<Rigidbody>().AddForce(new Vector3(0, 5, 0), ForceMode.Impulse);
            }

            // These mutual attractedTo links are what DestroyThis later follows to find and remove
            // the partner rivet.
            projectileScript.attractedTo = previousShot;
            previousShotScript.attractedTo = projectile;

            if (previousShot.GetComponent<Projectile>().rivetedObject.tag == "flag") 
            {
				previousShot.GetComponent<Projectile>().rivetedObject.GetComponent<ANIM_darwin_test_follow>().follow = false;
			}

            // For a rivet on a movable body, a FixedJoint on that body to a rivet owned by another
            // player or AI schedules the new rivet for removal through TurnOnDestroy, after 3
            // seconds. The loop stops at the first such joint, and joints whose body is neither
            // kind of rivet are passed over.
            if (projectileScript.mobile == true)
            {
                foreach (FixedJoint x in projectile.GetComponent<Projectile>().rivetedObject.GetComponents<FixedJoint>())
                {
                    
                    if (x.connectedBody.gameObject.GetComponents<Projectile>().Length > 0)
                    {
                        if (x.connectedBody.gameObject.GetComponent<Projectile>().player != this.gameObject)
                        {
                            projectile.GetComponent<Projectile>().TurnOnDestroy();
                            break;
                        }
                    }
                    else if (x.connectedBody.gameObject.GetComponents<Projectile_AI>().Length > 0)
                    {
                        if (x.connectedBody.gameObject.GetComponent<Projectile_AI>().player != this.gameObject)
                        {
                            projectile.GetComponent<Projectile>().TurnOnDestroy();
                            break;
                        }
                    }
                }
            }

            // The same foreign-owner check, applied to the previous rivet's body.
            if (previousShotScript.mobile == true)
            {
                foreach (FixedJoint x in previousShot.GetComponent<Projectile>().rivetedObject.GetComponents<FixedJoint>())
                {
                    
                    if (x.connectedBody.gameObject.GetComponents<Projectile>().Length > 0)
                    {
                        if(x.connectedBody.gameObject.GetComponent<Projectile>().player != this.gameObject)
                        {
                            previousShot.GetComponent<Projectile>().TurnOnDestroy();
                            break;
                        }
                    }
                    else if (x.connectedBody.gameObject.GetComponents<Projectile_AI>().Length > 0)
                    {
                        if (x.connectedBody.gameObject.GetComponent<Projectile_AI>().player != this.gameObject)
                        {
                            previousShot.GetComponent<Projectile>().TurnOnDestroy();
                            break;
                        }
                    }
                }
            }

            
            // Decides which riveted objects lose their own gravity, by the kinds of the two
            // rivets. If both are on players or AI, both get TurnOnRagdoll(false), plus
            // ArtificialGravityMode(false) for AI. A player paired with a movable body turns the
            // movable body's gravity off. A player paired with a fixed anchor affects only the
            // player's body.
            if (projectileScript.playerConnected == true)
            {
                if (previousShotScript.playerConnected == true)
                {
                    if (previousShot.GetComponent<Projectile>().rivetedObject.GetComponents<RagdollSwitchTest>().Length > 0)
                    {
                        previousShot.GetComponent<Projectile>().rivetedObject.GetComponent<RagdollSwitchTest>().TurnOnRagdoll(false);
                    }
                    if (previousShot.GetComponent<Projectile>().rivetedObject.GetComponents<RagdollSwitch_AI>().Length > 0)
                    {
                        previousShot.GetComponent<Projectile>().rivetedObject.GetComponent<RagdollSwitch_AI>().TurnOnRagdoll(false);
                        previousShot.GetComponent<Projectile>().rivetedObject.GetComponentInParent<RagdollSwitch_AI>().ArtificialGravityMode(false);
                    }

                    if (projectile.GetComponent<Projectile>().rivetedObject.GetComponents<RagdollSwitchTest>().Length > 0)
                    {
                        projectile.GetComponent<Projectile>().rivetedObject.GetComponent<RagdollSwitchTest>().TurnOnRagdoll(false);
                    }
                    if (projectile.GetComponent<Projectile>().rivetedObject.GetComponents<RagdollSwitch_AI>().Length > 0)
                    {
                        projectile.GetComponent<Projectile>().rivetedObject.GetComponent<RagdollSwitch_AI>().TurnOnRagdoll(false);
                        projectile.GetComponent<Projectile>().rivetedObject.GetComponentInParent<RagdollSwitch_AI>().ArtificialGravityMode(false);
                    }
                }
                else if (previousShotScript.mobile == true)
                {
                    if (previousShot.GetComponent<Projectile>().rivetedObject.GetComponents<ArtificialGravity>().Length > 0)
                    {
                        previousShot.GetComponent<Projectile>().rivetedObject.GetComponent<ArtificialGravity>().gravityOn = false;
                    }
                }
                else
                {
                    if (projectile.GetComponent<Projectile>().rivetedObject.GetComponents<RagdollSwitchTest>().Length > 0)
                    {
                        projectile.GetComponent<Projectile>().rivetedObject.GetComponent<RagdollSwitchTest>().TurnOnRagdoll(false);
                    }
                    // Unlike the both-players branch, this check also finds a RagdollSwitch_AI on
                    // a parent of the riveted object.
                    if (projectile.GetComponent<Projectile>().rivetedObject.GetComponentsInParent<RagdollSwitch_AI>().Length > 0)
                    {
                        projectile.GetComponent<Projectile>().rivetedObject.GetComponentInParent<RagdollSwitch_AI>().TurnOnRagdoll(false);
                        projectile.GetComponent<Projectile>().rivetedObject.GetComponentInParent<RagdollSwitch_AI>().ArtificialGravityMode(false);
                    }
                }

            }
            else if (projectileScript.mobile == true)
            {
                // If the new rivet is movable and its partner is a player or a fixed anchor, the
                // new rivet's body loses gravity; two movable bodies keep theirs.
                if (previousShotScript.playerConnected == true)
                {
                    if (projectile.GetComponent<Projectile>().rivetedObject.GetComponents<ArtificialGravity>().Length > 0)
                    {
                        projectile.GetComponent<Projectile>().rivetedObject.GetComponent<ArtificialGravity>().gravityOn = false;
                    }
                }
                else if (previousShotScript.mobile != true)
                {
                    if (projectile.GetComponent<Projectile>().rivetedObject.GetComponents<ArtificialGravity>().Length > 0)
                    {
                        projectile.GetComponent<Projectile>().rivetedObject.GetComponent<ArtificialGravity>().gravityOn = false;
                    }
                }
            }
            else
            {
                // If the new rivet is a fixed anchor, only a movable, non-player previous body
                // loses gravity; a player partner or a second anchor changes nothing here.
                if (previousShotScript.playerConnected != true)
                {
                    if ((previousShotScript.mobile == true) && (previousShot.GetComponent<Projectile>().rivetedObject.GetComponents<ArtificialGravity>().Length > 0))
                    {
                        previousShot.GetComponent<Projectile>().rivetedObject.GetComponent<ArtificialGravity>().gravityOn = false;
                    }
                }
            }
            // Cleared only after all the wiring, so the next call starts a new pair.
            shotOne = false;
        }
    }

    /// <summary>
    /// Removes every rivet pair that has a rivet jointed to input, then gives input its
    /// ArtificialGravity back. Each matching rivet runs DestroyThis, which deletes both rivets of
    /// its pair and the joints holding them.
    /// </summary>
    public void DestroyRivetsOnRivetedObject(GameObject input)
    {
        foreach (FixedJoint x in input.GetComponents<FixedJoint>())
        {
            // A pair with both rivets on this object has already removed the other's joint.
            if (x == null)
            {
                continue;
            }
            if (x.connectedBody.gameObject.GetComponents<Projectile>().Length > 0)
            {
                x.connectedBody.gameObject.GetComponent<Projectile>().DestroyThis();
            }
            else if (x.connectedBody.gameObject.GetComponents<Projectile_AI>().Length > 0)
            {
                x.connectedBody.gameObject.GetComponent<Projectile_AI>().DestroyThis();
            }
        }
        if(input.GetComponents<ArtificialGravity>().Length > 0)
        {
            input.GetComponent<ArtificialGravity>().gravityOn = true;
        }
    }
    
    public void Pause(bool input)
    {
        paused = input;
    }

	void OnCollisionEnter(Collision collision)
    {
        print("Player collided with " + collision.collider.gameObject);
    }

    /// <summary>
    /// Returns the first hit behind any player or AI bodies on the screen-centre ray. Each level
    /// switches the hit body's colliders off, recasts, and switches them back after the deeper call
    /// returns, so stacked bodies are peeled one by one and restored in reverse order. A miss at
    /// any level returns a hit whose collider is null.
    /// </summary>
    private RaycastHit RecursiveColliderFlicker(){
    	RaycastHit sideCast;
    	if (!Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out sideCast, Mathf.Infinity))
    	{
    		return sideCast;
    	}
        print(sideCast.collider.gameObject);
        if(sideCast.collider.gameObject.GetComponents<AIMovement>().Length > 0){
        	sideCast.collider.gameObject.GetComponent<AIMovement>().FlickerColliders(true);
        	RaycastHit newSideCast = RecursiveColliderFlicker();
        	sideCast.collider.gameObject.GetComponent<AIMovement>().FlickerColliders(false);
        	print(newSideCast.collider);
        	return newSideCast;
        }else if(sideCast.collider.gameObject.GetComponents<playerMovementt>().Length > 0){
        	sideCast.collider.gameObject.GetComponent<playerMovementt>().FlickerColliders(true);
        	RaycastHit newSideCast = RecursiveColliderFlicker();
        	sideCast.collider.gameObject.GetComponent<playerMovementt>().FlickerColliders(false);
        	print(newSideCast.collider);
        	return newSideCast;
        }else{
        	return sideCast;
        }
    }

}
