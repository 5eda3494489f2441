/*
 * Checks two things: that sc_RagDoll1 switches a man between animation and ragdoll, and that
 * ManPhysic builds and removes the physics of a biped. Every test starts from a reset engine and a
 * fresh Game object holding sc_player. Man builds a test body, and Ragdoll asserts its whole state
 * in one call. The second test builds eleven named bones, runs CreatePhysic and then DeletePhysic,
 * and compares the result with a parent table and an axis table.
 */
using UnityEngine;
using Xunit;

/// <summary>The ragdoll switch and the editor's ragdoll builder.</summary>
public class RagdollTests
{
	public RagdollTests()
	{
		Engine.Reset();
		Scene.Make("Game", Vector3.zero, null, typeof(sc_player));
	}

	/// <summary>A man whose body capsule is off and body kinematic, as in a seat, with three bones.</summary>
	static sc_RagDoll1 Man(Transform vehicle)
	{
		// The man carries an Animator and a body Rigidbody and CapsuleCollider, so sc_RagDoll1
		// finds everything it toggles on the one object.
		GameObject g = Scene.Make("man", Vector3.zero, null, typeof(Animator), typeof(Rigidbody), typeof(CapsuleCollider), typeof(sc_man));
		// Each of the three bones gets a different collider type, so Ragdoll's
		// GetComponent<Collider> check covers box, sphere and capsule alike.
		foreach (System.Type c in new[] { typeof(BoxCollider), typeof(SphereCollider), typeof(CapsuleCollider) })
			Scene.Make("bone", Vector3.zero, g.transform, typeof(Rigidbody), c);
		// The body starts as if seated, with its capsule off and the body kinematic; the walker
		// test shows both are restored for a man whose vehicle is null.
		g.GetComponent<CapsuleCollider>().enabled = false;
		g.rigidbody.isKinematic = true;
		g.GetComponent<sc_man>().vehicle = vehicle;
		sc_RagDoll1 r = (sc_RagDoll1)g.AddComponent(typeof(sc_RagDoll1));
		// Ragdoll reads the body_capsule flag from this field, so it must point at the body's own
		// capsule.
		r.CapsulBodyCollider = g.GetComponent<CapsuleCollider>();
		return r;
	}

	/// <summary>
	/// When on is true the animator is disabled and every bone is non-kinematic with its collider
	/// enabled; when on is false all of these are reversed.
	/// </summary>
	static void Ragdoll(sc_RagDoll1 man, bool on, bool body_capsule, bool body_kinematic)
	{
		Assert.Equal(!on, man.GetComponent<Animator>().enabled);
		// Enumerating a Transform visits only its direct children, and those are exactly the three
		// bones Man made.
		foreach (Transform bone in man.transform)
		{
			Assert.Equal(!on, bone.rigidbody.isKinematic);
			Assert.Equal(on, bone.GetComponent<Collider>().enabled);
		}
		Assert.Equal(body_capsule, man.CapsulBodyCollider.enabled);
		Assert.Equal(body_kinematic, man.rigidbody.isKinematic);
	}

	[Fact]
	public void RagdollStartsOffAndSwitchesOnAgainstTheAnimatorLeavingASeatedBodyAlone()
	{
		sc_RagDoll1 walker = Man(null), seated = Man(Scene.Make("car", Vector3.zero).transform);
		// One step runs the components' start-up. The walker gets back a capsule that is on and a
		// body that is dynamic, while the seated man keeps the state Man gave him.
		Engine.Step(0.1f);
		Ragdoll(walker, false, true, false);
		Ragdoll(seated, false, false, true);
		// Turning the ragdoll on also turns the body capsule off and makes the body kinematic, as
		// the walker's new state shows.
		walker.SendMessage("ActiveRagDoll", true);
		Ragdoll(walker, true, false, true);
	}

	[Fact]
	public void CreatePhysicBuildsTheBipedAndDeletePhysicRemovesExactlyThat()
	{
		// ManPhysic reads its bones from the mp_biped fields. Each bone is therefore a direct
		// child of the biped, assigned by reflection to the field with the same name.
		GameObject g = Scene.Make("biped", Vector3.zero, null, typeof(Rigidbody), typeof(mp_biped), typeof(ManPhysic));
		string[] names = { "bip", "bip_spine", "bip_head", "bip_l_upperArm", "bip_r_upperArm", "bip_l_forearm", "bip_r_forearm", "bip_l_thigh", "bip_r_thigh", "bip_l_calf", "bip_r_calf" };
		// parents[i] is the index of the bone whose rigidbody bone i's joint connects to. The
		// value -1 marks bip, which joins the biped's own rigidbody; for example, bip_l_forearm
		// (5) joins bip_l_upperArm (3).
		int[] parents = { -1, 0, 1, 1, 1, 3, 4, 0, 0, 7, 8 };
		Vector3[] axes = { new(0, -1, 0), new(0, 0, 1), new(0, 0, -1), new(0, 0, 1), new(0, 0, 1), new(0, -1, 0), new(0, -1, 0), new(0, 0, 1), new(0, 0, 1), new(0, 0, 1), new(0, 0, 1) };
		Transform[] bones = new Transform[11];
		for (int i = 0; i < 11; i++)
		{
			bones[i] = Scene.Make(names[i], Vector3.zero, g.transform).transform;
			typeof(mp_biped).GetField(names[i]).SetValue(g.GetComponent<mp_biped>(), bones[i]);
		}
		// A collider is added by hand before building, so the teardown check can show that
		// DeletePhysic removes only what CreatePhysic added.
		SphereCollider own = bones[2].gameObject.AddComponent<SphereCollider>();
		ManPhysic physic = g.GetComponent<ManPhysic>();
		physic.scale = 50;
		physic.CreatePhysic();

		BoxCollider hips = bones[0].GetComponent<BoxCollider>();
		Assert.Equal(new Vector3(0.22f, 0, 0), hips.center);
		// The size is compared with Vector3's == operator, which allows a small tolerance, rather
		// than with exact equality.
		Assert.True(new Vector3(0.21f, 0.24f, 0.15f) == hips.size);
		Assert.Equal(new Vector3(0.22f, 0, 0), bones[1].GetComponent<CapsuleCollider>().center);
		for (int i = 0; i < 11; i++)
		{
			// The bones are siblings, so this counts only the bone's own capsule: one on every
			// bone except bip, which gets a box instead.
			Assert.Equal(i > 0 ? 1 : 0, bones[i].GetComponentsInChildren<CapsuleCollider>().Length);
			Assert.Equal(20, bones[i].rigidbody.mass);
			CharacterJoint joint = bones[i].GetComponent<CharacterJoint>();
			// Every joint connects to its parent bone's rigidbody, except bip's, which connects to
			// the biped's rigidbody.
			Assert.Same(i > 0 ? bones[parents[i]].rigidbody : g.rigidbody, joint.connectedBody);
			Assert.Equal(axes[i], joint.axis);
			Assert.True(joint.lowTwistLimit.limit <= 0);
		}
		Assert.Equal(-25, bones[2].GetComponent<CharacterJoint>().lowTwistLimit.limit);

		physic.DeletePhysic();
		Assert.Empty(physic.component);
		Assert.Empty(physic._rigid_body);
		Assert.Empty(physic.character_joint);
		// CreatePhysic did not create the biped's own rigidbody, and DeletePhysic leaves it in
		// place.
		Assert.True(g.rigidbody);
		// After teardown each bone holds only its Transform, and the head also holds its hand-made
		// SphereCollider, in that order.
		for (int i = 0; i < 11; i++)
			Assert.Equal(i == 2 ? new Component[] { bones[2], own } : new Component[] { bones[i] }, bones[i].GetComponentsInChildren<Component>());
	}
}
