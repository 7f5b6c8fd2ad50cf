/*
 * Runs an AI that collects Block tokens and delivers them to a goal using rivets, jumps and its
 * Animator. Nothing happens until StartAI(true). Without a target, it picks the nearest token not
 * yet in its trove. With a target, it aims the camera at the token and fires a rivet once the
 * camera's forward ray lands on it, then switches to aiming at the goal and fires again. Each
 * rivet starts a one-second pause. When line of sight fails, it walks on the central cube or
 * searches for a jump point and sets the Animator's jumping flag. It then waits until
 * TurnOffJumping clears the local flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class JumpFinding : MonoBehaviour {
	public bool debug;
	public Vector3 targetPoint;
	RaycastHit hitInfo;
	GameObject pointFind;

	bool start;

	public GameObject goal;
	public GameObject cam;
	public GameObject targetObject;
	bool targetRiveted;

	bool jumping;
	public List<GameObject> targetObjects;

	int iterator;
	float timer;

	Vector3 aimPoint;
	float cubeTimer;
	bool cubeTurn;

	/// <summary>
	/// Seconds since the last rivet. Past 10, the jump search stops waiting for a precise aim and
	/// jumps anyway.
	/// </summary>
	float jumpTimer;
	// Use this for initialization
	void Start () {
		iterator = 0;
		cam = GetComponentInChildren<Camera> ().gameObject;
		// A helper object persists across loads to hold jump probe positions, until this AI goes.
		pointFind = new GameObject ();
		pointFind.name = "PointFind";
		DontDestroyOnLoad (pointFind);
		targetRiveted = false;
		jumping = false;
		timer = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(start){
			jumpTimer += Time.deltaTime;
			// Runs every frame while no token is free, so the AI idles until one leaves its trove.
			if(targetObject == null){
				if(CheckViableTargets()){
				targetObject = FindTargetGameObject ();
				}
			} 
			else if(timer > 0){
				// The one-second pause after each rivet launch, before the next phase starts
				// aiming.
				timer -= Time.deltaTime;
			}
			else if(!targetRiveted){
				
				// During a jump nothing is aimed or fired. TurnOffJumping ends this state.
				if(!jumping){
					
					if(debug) print("looking for object");
					// The first collider hit along the camera-to-target line decides whether the
					// target is in view.
					Physics.Raycast (cam.transform.position, (targetObject.transform.position - cam.transform.position).normalized, out hitInfo, Mathf.Infinity);
					if(hitInfo.collider.gameObject == targetObject){
						if(debug) print("object line of sight");
						cam.GetComponent<TestAICameraSmooth> ().UpdateTargetRotation(Quaternion.LookRotation(targetObject.transform.position - cam.transform.position)) ;
						// The camera only eases toward the target, so firing waits until its
						// actual forward ray lands on the token.
						if(Physics.Raycast (cam.transform.position, cam.transform.forward, out hitInfo, Mathf.Infinity) && hitInfo.collider.gameObject == targetObject){
							if(debug) print("object seen");
							GetComponent<PlayerScript_AI>().LaunchRivet();
							// Resetting jumpTimer, the pause, the phase flag and the cube-walk
							// state together starts the goal phase afresh.
							jumpTimer = 0;
							timer = 1;
							targetRiveted = true;
							cubeTimer = 0;
							cubeTurn = false;
						}
					} else {

						//running around cube
						if(Mathf.Abs(transform.position.x) < 20 && Mathf.Abs(transform.position.y) < 20 && Mathf.Abs(transform.position.z) < 20 && !GetComponent<Animator>().GetBool("jumping")){
							// Within 20 units of the origin on every axis and not mid-jump, the AI
							// walks forward. After 21 seconds of such walking it turns 90 degrees
							// once, and the turn is re-armed only when a rivet is fired at a
							// token.
							cubeTimer += Time.deltaTime;
							if(debug) print("running around cube");
							if(cubeTimer > 21 && !cubeTurn){
								if(debug) print("cube turn");
								cubeTurn = true;
								transform.RotateAround(transform.position, transform.up, 90);
							}
							GetComponent<Animator>().SetFloat("MovementY", 1);

						}
						else{
							GetComponent<Animator>().SetFloat("MovementY", 0);
							// The probe starts halfway between the AI and the target, with the
							// AI's up.
							pointFind.transform.position = ((targetObject.transform.position - transform.position) / 2) + transform.position;
							pointFind.transform.up = transform.up;
							
							
							// A midpoint inside the 32-unit central box is pushed 32 units along
							// up to lie outside. For example, AI at (20,0,0) with up +x and target
							// at (-20,0,0) gives midpoint (0,0,0), which moves to (32,0,0).
							if(Mathf.Abs(pointFind.transform.position.x) < 16 && Mathf.Abs(pointFind.transform.position.y) < 16 && Mathf.Abs(pointFind.transform.position.z) < 16){
								pointFind.transform.Translate(pointFind.transform.up * 32, Space.World);
							}

							// The surface hit straight up from the probe becomes the aim point,
							// and the camera is turned toward it.
							Physics.Raycast (pointFind.transform.position, pointFind.transform.up, out hitInfo, Mathf.Infinity);


							cam.GetComponent<TestAICameraSmooth> ().UpdateTargetRotation(Quaternion.LookRotation(hitInfo.point - cam.transform.position));
							aimPoint = hitInfo.point;
							// A second ray from the probe along the camera's current forward
							// checks how far the camera still is from the aim point.
							Physics.Raycast (pointFind.transform.position, cam.transform.forward, out hitInfo, Mathf.Infinity) ;

							if(debug) print("jump find: jumpTimer " + jumpTimer + " magnitude: " +(hitInfo.point - aimPoint).magnitude);

							// Jumps when that check lands within 3 units, or after 10 seconds
							// without a rivet, so a slow camera cannot stall the AI.
							if((hitInfo.point - aimPoint).magnitude < 3 || jumpTimer > 10){
								if(debug) print("jumping");
								jumping = true;
								GetComponent<Animator>().SetBool("jumping", true);
							}
						}
					}
				}
			}
			else{
				//find goal
				if(debug) print("finding goal");
				// In the goal phase, the goal counts as visible when the first hit toward it lies
				// within 10 units of its position, even if something else was hit.
				Physics.Raycast (cam.transform.position,
					goal.transform.position - cam.transform.position, out hitInfo);
				if((hitInfo.point - goal.transform.position).magnitude <= 10){
					if(debug) print("goal found");
					cam.GetComponent<TestAICameraSmooth> ().UpdateTargetRotation(Quaternion.LookRotation(hitInfo.point - cam.transform.position));
					aimPoint = hitInfo.point;
					Physics.Raycast (cam.transform.position, cam.transform.forward, out hitInfo)  ;
					// A tighter 1-unit match than the 3 used for jumping is required before firing
					// at the goal.
					if((hitInfo.point - aimPoint).magnitude < 1){
						// The next token is chosen before this launch, and becomes null when none
						// remain free, which sends the next frames back to the selection branch.
						if(CheckViableTargets()){
							targetObject = FindTargetGameObject ();
						}
						else{
							targetObject = null;
						}
						GetComponent<PlayerScript_AI>().LaunchRivet();
						jumpTimer = 0;
						timer = 1;
						// Returns to the token phase after the one-second pause.
						targetRiveted = false;
					}
				} else {
						//running around cube
						if(Mathf.Abs(transform.position.x) < 20 && Mathf.Abs(transform.position.y) < 20 && Mathf.Abs(transform.position.z) < 20 && !GetComponent<Animator>().GetBool("jumping")){
							if(debug) print("goal finding cube walking");
							cubeTimer += Time.deltaTime;
							if(cubeTimer > 21 && !cubeTurn){
								if(debug) print("cube turn");
								cubeTurn = true;
								transform.RotateAround(transform.position, transform.up, 90);
							}
							GetComponent<Animator>().SetFloat("MovementY", 1);

						}
						else{
							if(debug) print("jump find");
							GetComponent<Animator>().SetFloat("MovementY", 0);
							// The same jump search as in the token phase, using the goal as the
							// destination.
							pointFind.transform.position = ((goal.transform.position - transform.position) / 2) + transform.position;
							pointFind.transform.up = transform.up;


							if(Mathf.Abs(pointFind.transform.position.x) < 16 && Mathf.Abs(pointFind.transform.position.y) < 16 && Mathf.Abs(pointFind.transform.position.z) < 16){
								pointFind.transform.Translate(pointFind.transform.up * 32, Space.World);
							}

							Physics.Raycast (pointFind.transform.position, pointFind.transform.up, out hitInfo, Mathf.Infinity);
							cam.GetComponent<TestAICameraSmooth> ().UpdateTargetRotation(Quaternion.LookRotation(hitInfo.point - cam.transform.position));
							aimPoint = hitInfo.point;
							Physics.Raycast (pointFind.transform.position, cam.transform.forward, out hitInfo, Mathf.Infinity) ;
							if(debug) print("jump find: jumpTimer " + jumpTimer + " magnitude: " +(hitInfo.point - aimPoint).magnitude);
							if((hitInfo.point - aimPoint).magnitude < 3 || jumpTimer > 10){
								if(debug) print("jumping");
								jumping = true;
								GetComponent<Animator>().SetBool("jumping", true);
							}
						}
					}




			}

		}
	}

	void OnDestroy () {
		Destroy (pointFind);
	}

	/// <summary>
	/// Jumping is cleared only here, so the AI stays idle after a jump until this is called.
	/// </summary>
	public void TurnOffJumping(){
		jumping = false;
	}
	/// <summary>
	/// True when at least one token is outside its trove. An empty list gives false.
	/// </summary>
	public bool CheckViableTargets(){
		foreach(GameObject targetObject in targetObjects){
			if(!targetObject.GetComponent<TreasureTroveToken>().inTrove){
				return true;
			}
		}
		return false;
	}


	/// <summary>
	/// The first loop seeds the search with the first free token. The second keeps any strictly
	/// closer free token, so ties go to the earlier index. If every token is in its trove, index 0
	/// is returned. An empty list makes the final index access throw.
	/// </summary>
	public GameObject FindTargetGameObject(){
		int nearestIndex = 0;
		int i = 0;
		float minDist = -1;
		for(int j = 0; j < targetObjects.Count; j++){
			if(!targetObjects[j].GetComponent<TreasureTroveToken>().inTrove){
				nearestIndex = j;
				minDist = (targetObjects[j].transform.position - transform.position).magnitude;
				break;
			}
		}

		foreach(GameObject targetObject in targetObjects){
			if( (targetObject.transform.position - transform.position).magnitude < minDist && !targetObject.GetComponent<TreasureTroveToken>().inTrove){
				nearestIndex = i;
				minDist = (targetObject.transform.position - transform.position).magnitude;
			} 
			i += 1;
		}
		return targetObjects[nearestIndex];
	}

		

	public void StartAI(bool input){
		start = input;
	}
	/// <summary>
	/// Appends every object tagged Block to the existing list, then picks the nearest free one as
	/// the first target.
	/// </summary>
	public void InstantiateBlockList(){
		foreach(GameObject block in GameObject.FindGameObjectsWithTag ("Block")){
			targetObjects.Add (block);
		}
		targetObject = FindTargetGameObject ();
	}
}
