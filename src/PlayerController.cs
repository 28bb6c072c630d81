/*
 * Moves the Rigidbody each physics step by the velocity last passed to Move, scaled by the fixed
 * timestep.
 */
using UnityEngine;

[RequireComponent (typeof (Rigidbody))]
public class PlayerController : MonoBehaviour {

	Vector3 velocity;
	Rigidbody myRigidbody;

	void Start() {
		myRigidbody = GetComponent<Rigidbody> ();
	}
		
	public void Move(Vector3 _velocity) {
		velocity = _velocity;
	}

	public void FixedUpdate() {
		myRigidbody.MovePosition (myRigidbody.position + velocity * Time.fixedDeltaTime);
	}

}
