/*
 * Switches a character between animation and ragdoll physics. Awake caches every rigidbody and
 * box, capsule and sphere collider; Start switches the ragdoll off; ActiveRagDoll toggles the
 * Animator, kinematic state and colliders together, and, when sc_man.vehicle tests false, sets the
 * body capsule and root rigidbody opposite to them.
 */
#pragma warning disable 1591

using System;
using UnityEngine;

[System.Serializable]
public class sc_RagDoll1 : MonoBehaviour {
	public CapsuleCollider CapsulBodyCollider ;
	private Rigidbody[] rbs;
	private CapsuleCollider[] ragDollCapsuleCollider;
	private SphereCollider[] ragDollSphereCollider;
	private BoxCollider[] ragDollBoxCollider;
	private Rigidbody rigidbodyOne;
	public virtual void Awake () {
		// These arrays also include components on this object, not only its children.
		rbs = GetComponentsInChildren<Rigidbody> ();
		ragDollCapsuleCollider = GetComponentsInChildren<CapsuleCollider> ();
		ragDollSphereCollider = GetComponentsInChildren<SphereCollider> ();
		ragDollBoxCollider = GetComponentsInChildren<BoxCollider> ();
	}
	public virtual void Start () {
		ActiveRagDoll (false);
		if (!((sc_man)GetComponent (typeof(sc_man))).vehicle) {
			CapsulBodyCollider.enabled = true;
			rigidbodyOne = GetComponent<Rigidbody> ();
			rigidbodyOne.isKinematic = false;
		}
	}
	public virtual void ActiveRagDoll (bool _active){
		for (int i=0; i < rbs.Length; i++) {
			rbs [i].isKinematic = !_active;
		}
		Animator ragdollAnimator = GetComponent<Animator> ();
		ragdollAnimator.enabled = !_active;
		for (int q=0; q < ragDollBoxCollider.Length; q++) {
			ragDollBoxCollider [q].enabled = _active;
		}
		for (int i =0; i < ragDollCapsuleCollider.Length; i++) {
			ragDollCapsuleCollider [i].enabled = _active;
		}
		for (int i = 0; i < ragDollSphereCollider.Length; i++) {
			ragDollSphereCollider [i].enabled = _active;
		}
		// This runs after the loops, so it overrides what they set on the body capsule and root
		// rigidbody if those sit on this object.
		if (!((sc_man)GetComponent (typeof(sc_man))).vehicle) {
			CapsulBodyCollider.enabled = !_active;
			GetComponent<Rigidbody> ().isKinematic = _active;
		}
	}
}
