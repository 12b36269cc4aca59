/*
 * Pushes a horse forward at a set speed every frame, and when it enters a trigger tagged hit,
 * cross-fades to a jump animation, then back to galloping.
 */
using UnityEngine;


using System.Collections;

public class moveHorse : MonoBehaviour {

	private CharacterController controller;
	public	float horizVel;
	private float verticalVelocity;
	private float gravity = 10.0f;
	private float jumpforce = 10.0f;


	// Use this for initialization
	void Start ()
	{
		controller = GetComponent<CharacterController> ();
	}
	
	// Update is called once per frame
	void Update () 
	{
        print("Speed=30");
        // The whole velocity is replaced each frame, so its y part stays 0.
        GetComponent<Rigidbody>().velocity = new Vector3(horizVel, 0, 30);
    }



	void OnTriggerEnter(Collider other)
	{


		if (other.gameObject.tag == "hit") 
		{
			GetComponent<Animation>().CrossFade("horse_jump");
			verticalVelocity = jumpforce;
			StartCoroutine(RunAnim());

		} 


	}

	IEnumerator RunAnim()
	{
		// How long the jump clip plays before galloping resumes.
		yield return new WaitForSeconds(1.5f); 
		GetComponent<Animation>().CrossFade("horse_galloping");
	}

}
