/*
 * Builds and removes a ragdoll on a biped rig that a mp_biped component on the same GameObject
 * exposes as eleven bone transforms. CreatePhysic adds a box collider on the root bone and capsule
 * colliders on the ten limb, spine and head bones. It then adds a Rigidbody of mass 20 to each of
 * those eleven bones and a CharacterJoint linking each bone to its parent. Every added component
 * is recorded in one of three lists, and DeletePhysic destroys exactly those, joints first.
 * Collider placement depends on the axis-index fields and the scale percentage, which must be set
 * before CreatePhysic runs.
 */
using UnityEngine;
using System.Collections.Generic;

// Man physic
[ExecuteInEditMode]
[System.Serializable]
public class ManPhysic : Common
{
	// List
	public List<Component> component = new List<Component>();
	/// <summary>
	/// Holds the eleven Rigidbodies CreatePhysic adds, one per bone; the component list above holds
	/// the one box and ten capsule colliders. Nothing clears either list before adding, so each
	/// CreatePhysic call appends to what is already there.
	/// </summary>
	public List<Rigidbody> _rigid_body = new List<Rigidbody>();
	/// <summary>
	/// Holds one CharacterJoint per bone, in the order the joints are created; DeletePhysic
	/// destroys these before the Rigidbodies they need.
	/// </summary>
	public List<CharacterJoint> character_joint = new List<CharacterJoint>();
	
	// Direction
	public int direction;
	/// <summary>
	/// Like direction above it, this is an axis index where 0, 1 and 2 mean x, y and z. direction
	/// drives the four arm capsules and direction_foot the four leg capsules. Each index picks both
	/// the capsule's length axis and the axis that receives the center offset.
	/// </summary>
	public int direction_foot;
	/// <summary>
	/// Axis index for the spine capsule. That capsule reads this field rather than direction_spine.
	/// </summary>
	public int direction_clavicle;
	/// <summary>
	/// Axis index for the head capsule.
	/// </summary>
	public int direction_head;
	/// <summary>
	/// Only chooses which center component of the root box collider is offset; a box has no length
	/// axis to set.
	/// </summary>
	public int direction_spine;
	
	/// <summary>
	/// A percentage added to every collider size through the factor 1 + scale * 0.01. For example,
	/// 0 gives 1, 25 gives 1.25 and -50 gives 0.5, and at -100 the factor reaches 0. Center offsets
	/// are not scaled by it.
	/// </summary>
	public int scale;

	/// <summary>
	/// Reads the bone transforms from the mp_biped component, then builds the ragdoll in three
	/// passes: colliders, then Rigidbodies, then joints. Joints come last because each one's
	/// connectedBody reads a parent bone's Rigidbody, which must already exist. No branch handles a
	/// missing mp_biped or bone.
	/// </summary>
	public override void CreatePhysic()
	{
		// Reference
		mp_biped mp_biped		= GetComponent(typeof(mp_biped))	 as mp_biped;

		// Collider	
		BoxCollider bcs 		= null;
		
		
		// Bip
		bcs 					= mp_biped.bip.gameObject.AddComponent(typeof(BoxCollider)) as BoxCollider;
		
		// Only the matching axis of the center is moved to 0.22; the other two keep whatever the
		// new collider starts with. A value outside 0 to 2 matches no branch and leaves the center
		// untouched.
		if(direction_spine == 0)
		{
			float size_x 		= 0.22f;
			bcs.center			= new Vector3(size_x, bcs.center.y, bcs.center.z)	;
		}
		if(direction_spine == 1)
		{
			float size_y 		= 0.22f;
			bcs.center			= new Vector3(bcs.center.x, size_y, bcs.center.z)	;
		}
		if(direction_spine == 2)
		{
			float size_z 		= 0.22f;
			bcs.center			= new Vector3(bcs.center.x, bcs.center.y, size_z)	;
		}
		
		// Each size axis gets its own base value times the scale factor. For scale 10 the factor
		// is 1.1, giving sizes of 0.154, 0.176 and 0.11.
		float size_x_v			= 0.14f * (1 + scale * 0.01f);
		bcs.size				= new Vector3(size_x_v, bcs.size.y, bcs.size.z)	;
		
		float size_y_v			= 0.16f * (1 + scale * 0.01f);
		bcs.size				= new Vector3(bcs.size.x, size_y_v, bcs.size.z)	;
		
		float size_z_v			= 0.1f * (1 + scale * 0.01f);
		bcs.size				= new Vector3(bcs.size.x, bcs.size.y, size_z_v)	;

		// Recorded so DeletePhysic can destroy it later.
		component.Add(bcs);
		
		
		// BIP_L THIGH
		CapsuleCollider csc 	= null;
		
		// Each of the ten capsules follows the same steps: it is added to its bone, offset along
		// the chosen axis, sized, and given that axis as its length direction.
		csc 					= mp_biped.bip_l_thigh.gameObject.AddComponent(typeof(CapsuleCollider)) as CapsuleCollider;

		// The left thigh is offset by -0.08 and the right thigh by +0.08 on the same axis, so the
		// two legs are mirrored.
		if(direction_foot == 0)
		{
			float size_x2 		= -0.08f;
			csc.center			= new Vector3(size_x2, csc.center.y, csc.center.z)	;
		}
		if(direction_foot == 1)
		{
			float size_y2 		= -0.08f;
			csc.center			= new Vector3(csc.center.x, size_y2, csc.center.z)	;
		}
		if(direction_foot == 2)
		{
			float size_z2 		= -0.08f;
			csc.center			= new Vector3(csc.center.x, csc.center.y, size_z2)	;
		}
		
		// The radius and height both scale; the offset does not. With scale 20, the radius is
		// 0.045 × 1.2 = 0.054 and the height is 0.22 × 1.2 = 0.264.
		csc.radius 				= 0.045f * (1 + scale * 0.01f);
		csc.height 				= 0.22f * (1 + scale * 0.01f);
		// This uses the same index that chose the offset axis, so the capsule's length runs along
		// the axis its center was pushed along.
		csc.direction 			= direction_foot;
		
		component.Add(csc);
		
		// BIP_R THIGH
		csc 					= mp_biped.bip_r_thigh.gameObject.AddComponent(typeof(CapsuleCollider)) as CapsuleCollider;
		
		// Mirrors the left thigh with a positive offset; the radius and height match the left
		// side.
		if(direction_foot == 0)
		{
			float size_x2 		= 0.08f;
			csc.center			= new Vector3(size_x2, csc.center.y, csc.center.z)	;
		}
		if(direction_foot == 1)
		{
			float size_y2 		= 0.08f;
			csc.center			= new Vector3(csc.center.x, size_y2, csc.center.z)	;
		}
		if(direction_foot == 2)
		{
			float size_z2 		= 0.08f;
			csc.center			= new Vector3(csc.center.x, csc.center.y, size_z2)	;
		}
		
		csc.radius 				= 0.045f * (1 + scale * 0.01f);
		csc.height 				= 0.22f * (1 + scale * 0.01f);
		csc.direction 			= direction_foot;
		
		component.Add(csc);
						
		// BIP_L CALF
		csc 					= mp_biped.bip_l_calf.gameObject.AddComponent(typeof(CapsuleCollider)) as CapsuleCollider;
		
		// Calves sit further out than thighs (-0.1 against -0.08) and are thinner (a base radius
		// of 0.04 against 0.045).
		if(direction_foot == 0)
		{
			float size_x2 		= -0.1f;
			csc.center			= new Vector3(size_x2, csc.center.y, csc.center.z)	;
		}
		if(direction_foot == 1)
		{
			float size_y2 		= -0.1f;
			csc.center			= new Vector3(csc.center.x, size_y2, csc.center.z)	;
		}
		if(direction_foot == 2)
		{
			float size_z2 		= -0.1f;
			csc.center			= new Vector3(csc.center.x, csc.center.y, size_z2)	;
		}
		
		csc.radius 				= 0.04f * (1 + scale * 0.01f);
		csc.height 				= 0.22f * (1 + scale * 0.01f);
		csc.direction 			= direction_foot;
		
		component.Add(csc);
			
		// BIP_R CALF
		csc 					= mp_biped.bip_r_calf.gameObject.AddComponent(typeof(CapsuleCollider)) as CapsuleCollider;
		
		// Mirrors the left calf with +0.1.
		if(direction_foot == 0)
		{
			float size_x2 		= 0.1f;
			csc.center			= new Vector3(size_x2, csc.center.y, csc.center.z)	;
		}
		if(direction_foot == 1)
		{
			float size_y2 		= 0.1f;
			csc.center			= new Vector3(csc.center.x, size_y2, csc.center.z)	;
		}
		if(direction_foot == 2)
		{
			float size_z2 		= 0.1f;
			csc.center			= new Vector3(csc.center.x, csc.center.y, size_z2)	;
		}
		
		csc.radius 				= 0.04f * (1 + scale * 0.01f);
		csc.height 				= 0.22f * (1 + scale * 0.01f);
		csc.direction 			= direction_foot;
		
		component.Add(csc);
		
		// BIP_SPINE
		csc 					= mp_biped.bip_spine.gameObject.AddComponent(typeof(CapsuleCollider)) as CapsuleCollider;
		
		// When direction_clavicle is 0, the offset on x is 0.22, unlike the 0.06 used for the other
		// two axes.
		if(direction_clavicle == 0)
		{
			float center2_x 	= 0.22f;
			csc.center			= new Vector3(center2_x, csc.center.y, csc.center.z)	;
		}
		if(direction_clavicle == 1)
		{
			float center2_y 	= 0.06f;
			csc.center			= new Vector3(csc.center.x, center2_y, csc.center.z)	;
		}
		if(direction_clavicle == 2)
		{
			float center2_z 	= 0.06f;
			csc.center			= new Vector3(csc.center.x, csc.center.y, center2_z)	;
		}
		
		// The spine capsule's length axis comes from direction_clavicle, the same index that chose
		// its offset above.
		csc.radius 				= 0.04f * (1 + scale * 0.01f);
		csc.height 				= 0.2f * (1 + scale * 0.01f);
		csc.direction 			= direction_clavicle;
		
		component.Add(csc);
		
		// BIP_HEAD
		csc 					= mp_biped.bip_head.gameObject.AddComponent(typeof(CapsuleCollider)) as CapsuleCollider;
		
		// The offset per axis is 0.02 on x or z but 0.06 on y.
		if(direction_head == 0)
		{
			float center3_x 	= 0.02f;
			csc.center			= new Vector3(center3_x, csc.center.y, csc.center.z)	;
		}
		if(direction_head == 1)
		{
			float center3_y 	= 0.06f;
			csc.center			= new Vector3(csc.center.x, center3_y, csc.center.z)	;
		}
		if(direction_head == 2)
		{
			float center3_z 	= 0.02f;
			csc.center			= new Vector3(csc.center.x, csc.center.y, center3_z)	;
		}
		
		// The head capsule is the shortest one, with a base height of 0.12.
		csc.radius 				= 0.04f * (1 + scale * 0.01f);
		csc.height 				= 0.12f * (1 + scale * 0.01f);
		csc.direction 			= direction_head;
		
		component.Add(csc);
		
		// BIP_L UPPERARM
		csc 					= mp_biped.bip_l_upperArm.gameObject.AddComponent(typeof(CapsuleCollider)) as CapsuleCollider;
		
		// For the left upper arm, the sign depends on the axis: -0.05 on x but +0.05 on y or z.
		// The right upper arm below takes the opposite sign on each axis.
		if(direction == 0)
		{
			float center3_x 	= -0.05f;
			csc.center			= new Vector3(center3_x, csc.center.y, csc.center.z)	;
		}
		if(direction == 1)
		{
			float center3_y 	= 0.05f;
			csc.center			= new Vector3(csc.center.x, center3_y, csc.center.z)	;
		}
		if(direction == 2)
		{
			float center3_z 	= 0.05f;
			csc.center			= new Vector3(csc.center.x, csc.center.y, center3_z)	;
		}
		
		csc.radius 				= 0.03f * (1 + scale * 0.01f);
		csc.height 				= 0.14f * (1 + scale * 0.01f);
		csc.direction 			= direction;
		
		component.Add(csc);
		
		// BIP_R UPPERARM
		csc 					= mp_biped.bip_r_upperArm.gameObject.AddComponent(typeof(CapsuleCollider)) as CapsuleCollider;
		
		// The signs are the reverse of the left upper arm: +0.05 on x and -0.05 on y or z.
		if(direction == 0)
		{
			float center3_x 	= 0.05f;
			csc.center			= new Vector3(center3_x, csc.center.y, csc.center.z)	;
		}
		if(direction == 1)
		{
			float center3_y 	= -0.05f;
			csc.center			= new Vector3(csc.center.x, center3_y, csc.center.z)	;
		}
		if(direction == 2)
		{
			float center3_z 	= -0.05f;
			csc.center			= new Vector3(csc.center.x, csc.center.y, center3_z)	;
		}
		
		csc.radius 				= 0.03f * (1 + scale * 0.01f);
		csc.height 				= 0.14f * (1 + scale * 0.01f);
		csc.direction 			= direction;
		
		component.Add(csc);
		
		// BIP_L FOREARM
		csc 					= mp_biped.bip_l_forearm.gameObject.AddComponent(typeof(CapsuleCollider)) as CapsuleCollider;
		
		// The forearm is offset by -0.1 on every axis for the left side and by +0.1 for the right.
		if(direction == 0)
		{
			float size_x 		= -0.1f;
			csc.center			= new Vector3(size_x, csc.center.y, csc.center.z)	;
		}
		if(direction == 1)
		{
			float center4_y 	= -0.1f;
			csc.center			= new Vector3(csc.center.x, center4_y, csc.center.z)	;
		}
		if(direction == 2)
		{
			float center4_z 	= -0.1f;
			csc.center			= new Vector3(csc.center.x, csc.center.y, center4_z)	;
		}
		
		// Forearms are the thinnest capsules, with a base radius of 0.025 but a longer base height
		// of 0.16.
		csc.radius 				= 0.025f * (1 + scale * 0.01f);
		csc.height 				= 0.16f * (1 + scale * 0.01f);
		csc.direction 			= direction;
		
		component.Add(csc);
		
		// BIP_R FOREARM
		csc 					= mp_biped.bip_r_forearm.gameObject.AddComponent(typeof(CapsuleCollider)) as CapsuleCollider;
		
		// Mirrors the left forearm with +0.1.
		if(direction == 0)
		{
			float size_x 		= 0.1f;
			csc.center			= new Vector3(size_x, csc.center.y, csc.center.z)	;
		}
		if(direction == 1)
		{
			float center4_y 	= 0.1f;
			csc.center			= new Vector3(csc.center.x, center4_y, csc.center.z)	;
		}
		if(direction == 2)
		{
			float center4_z 	= 0.1f;
			csc.center			= new Vector3(csc.center.x, csc.center.y, center4_z)	;
		}
		
		csc.radius 				= 0.025f * (1 + scale * 0.01f);
		csc.height 				= 0.16f * (1 + scale * 0.01f);
		csc.direction 			= direction;
		
		component.Add(csc);
		
		//--------------
		// RigidBody
		//--------------
		Rigidbody rig 			= null;
		
		// One Rigidbody goes on each bone that received a collider, eleven in all, in the same
		// bone order as the colliders.
		rig 					= mp_biped.bip.gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
		_rigid_body.Add(rig);
		
		rig 					= mp_biped.bip_l_thigh.gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
		_rigid_body.Add(rig);
		
		rig 					= mp_biped.bip_r_thigh.gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
		_rigid_body.Add(rig);

		rig 					= mp_biped.bip_l_calf.gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
		_rigid_body.Add(rig);
		
		rig 					= mp_biped.bip_r_calf.gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
		_rigid_body.Add(rig);
		
		rig 					= mp_biped.bip_spine.gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
		_rigid_body.Add(rig);

		rig 					= mp_biped.bip_head.gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
		_rigid_body.Add(rig);
		
		rig 					= mp_biped.bip_l_upperArm.gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
		_rigid_body.Add(rig);
		
		rig 					= mp_biped.bip_r_upperArm.gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
		_rigid_body.Add(rig);
		
		rig 					= mp_biped.bip_l_forearm.gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
		_rigid_body.Add(rig);
		
		rig 					= mp_biped.bip_r_forearm.gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
		_rigid_body.Add(rig);		

		// These read back the Rigidbodies just added through each bone's rigidbody property, so
		// every body ends up with the same mass of 20 regardless of bone size.
		mp_biped.bip.rigidbody.mass 				= 20;
		mp_biped.bip_l_thigh.rigidbody.mass 		= 20;
		mp_biped.bip_r_thigh.rigidbody.mass 		= 20;
		mp_biped.bip_l_calf.rigidbody.mass 			= 20;
		mp_biped.bip_r_calf.rigidbody.mass 			= 20;
		mp_biped.bip_spine.rigidbody.mass 			= 20;
		mp_biped.bip_head.rigidbody.mass 			= 20;
		mp_biped.bip_l_upperArm.rigidbody.mass 		= 20;
		mp_biped.bip_r_upperArm.rigidbody.mass 		= 20;
		mp_biped.bip_l_forearm.rigidbody.mass 		= 20;
		mp_biped.bip_r_forearm.rigidbody.mass 		= 20;
		
		//--------------
		// Character Joint
		//--------------
		CharacterJoint cj 		= null;
		
		// Bip_root
		cj 						= mp_biped.bip.gameObject.AddComponent(typeof(CharacterJoint)) as CharacterJoint;
		// The root joint is connected only when this GameObject itself has a Rigidbody; otherwise
		// connectedBody stays unset. The test relies on Unity's object-to-bool conversion, which
		// is false for a missing component.
		if(transform.GetComponent(typeof(Rigidbody)) as Rigidbody)
			cj.connectedBody 	= transform.rigidbody;

		// The three values go to x, y and z in turn, so the whole axis is set, here to (0, -1, 0).
		// The same pattern repeats for every joint below.
		int axe1x 				= 0;
		
		cj.axis 				= new Vector3(axe1x, cj.axis.y, cj.axis.z)	;
		
		int axe2x 				= -1;
		
		cj.axis 				= new Vector3(cj.axis.x, axe2x, cj.axis.z)	;
		
		int axe3x 				= 0;
		
		cj.axis 				= new Vector3(cj.axis.x, cj.axis.y, axe3x)	;
		
		// The swing axis is built the same way as the twist axis, one component at a time, here
		// giving (-1, 0, 0).
		int ax_sw_x 			= -1;
		
		cj.swingAxis 			= new Vector3(ax_sw_x, cj.swingAxis.y, cj.swingAxis.z)	;
		
		int ax_sw_y 			= 0;
		
		cj.swingAxis 			= new Vector3(cj.swingAxis.x, ax_sw_y, cj.swingAxis.z)	;
		
		int ax_sw_z 			= 0;
		
		cj.swingAxis 			= new Vector3(cj.swingAxis.x, cj.swingAxis.y, ax_sw_z)	;
		
		int low_t 				= -80;
		
		// SoftJointLimit is a struct, so the limit is read as a copy, changed, and assigned back.
		// Setting the field on the property directly would not change the joint.
		SoftJointLimit ls 		= cj.lowTwistLimit;
		ls.limit 				= low_t;
		cj.lowTwistLimit 		= ls;
		
		int high_t 				= 80;
		SoftJointLimit hs 		= cj.highTwistLimit;
		hs.limit 				= high_t;
		cj.highTwistLimit 		= hs;
		
		// Only swing1Limit is set on each joint in this method; other limits keep the values the
		// new joint starts with. Here the root can twist from -80 to 80 and swing 40.
		int swing1 				= 40;
		
		SoftJointLimit swing1_s	= cj.swing1Limit;
		swing1_s.limit 			= swing1;
		cj.swing1Limit 			= swing1_s;
		
		// Recorded for DeletePhysic.
		character_joint.Add(cj);
		
		
		// Bip_spine
		cj 						= mp_biped.bip_spine.gameObject.AddComponent(typeof(CharacterJoint)) as CharacterJoint;
		// The parent chain is: the spine, thighs and root hang from the root bone; the head and
		// both upper arms hang from the spine; forearms hang from upper arms; calves hang from
		// thighs.
		cj.connectedBody 		= mp_biped.bip.rigidbody;
		
		int axe1x_2 			= 0;
		
		cj.axis 				= new Vector3(axe1x_2, cj.axis.y, cj.axis.z)	;
		
		int axe2x_2 			= 0;
		
		cj.axis 				= new Vector3(cj.axis.x, axe2x_2, cj.axis.z)	;
		
		int axe3x_2 			= 1;
		
		cj.axis 				= new Vector3(cj.axis.x, cj.axis.y, axe3x_2)	;
		
		int ax_sw_x2 			= -1;
		
		cj.swingAxis 			= new Vector3(ax_sw_x2, cj.swingAxis.y, cj.swingAxis.z)	;
		
		int ax_sw_y2 			= 0;
		
		cj.swingAxis 			= new Vector3(cj.swingAxis.x, ax_sw_y2, cj.swingAxis.z)	;
		
		int ax_sw_z2 			= 0;
		
		cj.swingAxis 			= new Vector3(cj.swingAxis.x, cj.swingAxis.y, ax_sw_z2)	;
		
		// The spine has a narrow range, twisting from -20 to 20 with a swing limit of 10.
		int low_t2 				= -20;
		
		SoftJointLimit ls2 		= cj.lowTwistLimit;
		ls2.limit 				= low_t2;
		cj.lowTwistLimit 		= ls2;
		
		int high_t2 			= 20;
		SoftJointLimit hs2 		= cj.highTwistLimit;
		hs2.limit 				= high_t2;
		cj.highTwistLimit 		= hs2;
		
		int swing1_2 			= 10;
		
		SoftJointLimit swing1_s2 = cj.swing1Limit;
		swing1_s2.limit 		= swing1_2;
		cj.swing1Limit 			= swing1_s2;
		
		character_joint.Add(cj);
	
		// BIP_HEAD
		
		cj 						= mp_biped.bip_head.gameObject.AddComponent(typeof(CharacterJoint)) as CharacterJoint;
		// The head is parented to the spine and uses the axis (0, 0, -1).
		cj.connectedBody 		= mp_biped.bip_spine.rigidbody;
		
		int axe1x_3 			= 0;
		
		cj.axis 				= new Vector3(axe1x_3, cj.axis.y, cj.axis.z)	;
		
		int axe2x_3 			= 0;
		
		cj.axis 				= new Vector3(cj.axis.x, axe2x_3, cj.axis.z)	;
		
		int axe3x_3 			= -1;
		
		cj.axis 				= new Vector3(cj.axis.x, cj.axis.y, axe3x_3)	;
		
		// All three swing components of the head are set to 0.
		int ax_sw_x3 			= 0;
		
		cj.swingAxis 			= new Vector3(ax_sw_x3, cj.swingAxis.y, cj.swingAxis.z)	;
		
		int ax_sw_y3 			= 0;
		
		cj.swingAxis 			= new Vector3(cj.swingAxis.x, ax_sw_y3, cj.swingAxis.z)	;
		
		int ax_sw_z3 			= 0;
		
		cj.swingAxis 			= new Vector3(cj.swingAxis.x, cj.swingAxis.y, ax_sw_z3)	;
		
		// The head twists from -25 to 25.
		int low_t3 				= -25;
		
		SoftJointLimit ls3 		= cj.lowTwistLimit;
		ls3.limit 				= low_t3;
		cj.lowTwistLimit 		= ls3;
		
		int high_t3 			= 25;
		SoftJointLimit hs3 		= cj.highTwistLimit;
		hs3.limit 				= high_t3;
		cj.highTwistLimit 		= hs3;
		
		// With swing1 at 0, the head is limited to twisting only.
		int swing1_3 			= 0;
		
		SoftJointLimit swing1_s3 = cj.swing1Limit;
		swing1_s3.limit 		= swing1_3;
		cj.swing1Limit 			= swing1_s3;
		
		character_joint.Add(cj);

		//BIP_L UPPERARM
		cj 						= mp_biped.bip_l_upperArm.gameObject.AddComponent(typeof(CharacterJoint)) as CharacterJoint;
		// Both upper arms share one setup, using the axis (0, 0, 1) and the swing axis (0, -1, 0).
		cj.connectedBody 		= mp_biped.bip_spine.rigidbody;
		
		int axe1x_4 			= 0;

		cj.axis 				= new Vector3(axe1x_4, cj.axis.y, cj.axis.z)	;
		
		int axe2x_4 			= 0;
		
		cj.axis 				= new Vector3(cj.axis.x, axe2x_4, cj.axis.z)	;
		
		int axe3x_4 			= 1;
		
		cj.axis 				= new Vector3(cj.axis.x, cj.axis.y, axe3x_4)	;
		
		int ax_sw_x4 			= 0;
		
		cj.swingAxis 			= new Vector3(ax_sw_x4, cj.swingAxis.y, cj.swingAxis.z)	;
		
		int ax_sw_y4 			= -1;
		
		cj.swingAxis 			= new Vector3(cj.swingAxis.x, ax_sw_y4, cj.swingAxis.z)	;
		
		int ax_sw_z4 			= 0;
		
		cj.swingAxis 			= new Vector3(cj.swingAxis.x, cj.swingAxis.y, ax_sw_z4)	;
		
		// The twist range is lopsided, from -70 to 10, with a wide swing limit of 50.
		int low_t4 				= -70;
		
		SoftJointLimit ls4 		= cj.lowTwistLimit;
		ls4.limit 				= low_t4;
		cj.lowTwistLimit 		= ls4;
		
		int high_t4 			= 10;
		SoftJointLimit hs4 		= cj.highTwistLimit;
		hs4.limit 				= high_t4;
		cj.highTwistLimit 		= hs4;
		
		int swing1_4 			= 50;
		
		SoftJointLimit swing1_s4 = cj.swing1Limit;
		swing1_s4.limit 		= swing1_4;
		cj.swing1Limit 			= swing1_s4;
		
		character_joint.Add(cj);
		
		//BIP_R UPPERARM
		cj 						= mp_biped.bip_r_upperArm.gameObject.AddComponent(typeof(CharacterJoint)) as CharacterJoint;
		// The right arm takes the same axes and limits as the left, not mirrored ones, unlike its
		// collider offsets.
		cj.connectedBody 		= mp_biped.bip_spine.rigidbody;
		
		int axe1x_5 			= 0;
		
		cj.axis 				= new Vector3(axe1x_5, cj.axis.y, cj.axis.z)	;
		
		int axe2x_5 			= 0;
		
		cj.axis 				= new Vector3(cj.axis.x, axe2x_5, cj.axis.z)	;
		
		int axe3x_5 			= 1;
		
		cj.axis 				= new Vector3(cj.axis.x, cj.axis.y, axe3x_5)	;

		int ax_sw_x5 			= 0;
		
		cj.swingAxis 			= new Vector3(ax_sw_x5, cj.swingAxis.y, cj.swingAxis.z)	;
		
		int ax_sw_y5 			= -1;
		
		cj.swingAxis 			= new Vector3(cj.swingAxis.x, ax_sw_y5, cj.swingAxis.z)	;

		int ax_sw_z5 			= 0;
		
		cj.swingAxis 			= new Vector3(cj.swingAxis.x, cj.swingAxis.y, ax_sw_z5)	;

		int low_t5 				= -70;
		
		SoftJointLimit ls5 		= cj.lowTwistLimit;
		ls5.limit 				= low_t5;
		cj.lowTwistLimit 		= ls5;
		
		int high_t5 			= 10;
		SoftJointLimit hs5 		= cj.highTwistLimit;
		hs5.limit 				= high_t5;
		cj.highTwistLimit 		= hs5;
		
		int swing1_5 			= 50;
		
		SoftJointLimit swing1_s5 = cj.swing1Limit;
		swing1_s5.limit 		= swing1_5;
		cj.swing1Limit 			= swing1_s5;
		
		character_joint.Add(cj);
		
		//BIP_L FOREARM
		cj 						= mp_biped.bip_l_forearm.gameObject.AddComponent(typeof(CharacterJoint)) as CharacterJoint;
		// The forearm hangs from the upper arm of its own side, with the axis (0, -1, 0) and the
		// swing axis (0, 0, 1).
		cj.connectedBody 		= mp_biped.bip_l_upperArm.rigidbody;
		
		int axe1x_6 			= 0;
		
		cj.axis 				= new Vector3(axe1x_6, cj.axis.y, cj.axis.z)	;
		
		int axe2x_6 			= -1;
		
		cj.axis 				= new Vector3(cj.axis.x, axe2x_6, cj.axis.z)	;
		
		int axe3x_6 			= 0;
		
		cj.axis 				= new Vector3(cj.axis.x, cj.axis.y, axe3x_6)	;
		
		int ax_sw_x6 			= 0;
		
		cj.swingAxis 			= new Vector3(ax_sw_x6, cj.swingAxis.y, cj.swingAxis.z)	;
		
		int ax_sw_y6 			= 0;
		
		cj.swingAxis 			= new Vector3(cj.swingAxis.x, ax_sw_y6, cj.swingAxis.z)	;
		
		int ax_sw_z6 			= 1;
		
		cj.swingAxis 			= new Vector3(cj.swingAxis.x, cj.swingAxis.y, ax_sw_z6)	;
		
		// The twist is only allowed on one side of rest, from -90 to 0.
		int low_t6 				= -90;
		
		SoftJointLimit ls6 		= cj.lowTwistLimit;
		ls6.limit 				= low_t6;
		cj.lowTwistLimit 		= ls6;
		
		int high_t6 			= 0;
		SoftJointLimit hs6 		= cj.highTwistLimit;
		hs6.limit 				= high_t6;
		cj.highTwistLimit 		= hs6;
		
		// With swing1 at 0, each forearm can only twist.
		int swing1_6 			= 0;
		
		SoftJointLimit swing1_s6 = cj.swing1Limit;
		swing1_s6.limit 		= swing1_6;
		cj.swing1Limit 			= swing1_s6;
		
		character_joint.Add(cj);
	
		//BIP_R FOREARM
		cj 						= mp_biped.bip_r_forearm.gameObject.AddComponent(typeof(CharacterJoint)) as CharacterJoint;
		// Same setup as the left forearm, parented to the right upper arm.
		cj.connectedBody 		= mp_biped.bip_r_upperArm.rigidbody;
		
		int axe1x_7 			= 0;
		
		cj.axis 				= new Vector3(axe1x_7, cj.axis.y, cj.axis.z)	;
		
		int axe2x_7 			= -1;
		
		cj.axis 				= new Vector3(cj.axis.x, axe2x_7, cj.axis.z)	;

		int axe3x_7 			= 0;
		
		cj.axis 				= new Vector3(cj.axis.x, cj.axis.y, axe3x_7)	;
		
		int ax_sw_x7 			= 0;
		
		cj.swingAxis 			= new Vector3(ax_sw_x7, cj.swingAxis.y, cj.swingAxis.z)	;
		
		int ax_sw_y7 			= 0;
		
		cj.swingAxis 			= new Vector3(cj.swingAxis.x, ax_sw_y7, cj.swingAxis.z)	;
		
		int ax_sw_z7 			= 1;
		
		cj.swingAxis 			= new Vector3(cj.swingAxis.x, cj.swingAxis.y, ax_sw_z7)	;
		
		int low_t7 				= -90;
		
		SoftJointLimit ls7 		= cj.lowTwistLimit;
		ls7.limit 				= low_t7;
		cj.lowTwistLimit 		= ls7;
		
		int high_t7 			= 0;
		SoftJointLimit hs7 		= cj.highTwistLimit;
		hs7.limit 				= high_t7;
		cj.highTwistLimit 		= hs7;
		
		int swing1_7 			= 0;
		
		SoftJointLimit swing1_s7 = cj.swing1Limit;
		swing1_s7.limit 		= swing1_7;
		cj.swing1Limit 			= swing1_s7;
		
		character_joint.Add(cj);
	
		//BIP_L THIGH
		cj 						= mp_biped.bip_l_thigh.gameObject.AddComponent(typeof(CharacterJoint)) as CharacterJoint;
		// Both thighs connect to the root bone, not to the spine.
		cj.connectedBody 		= mp_biped.bip.rigidbody;
		
		// The three values go to x, y and z in turn, so the whole axis is set, here to (0, 0, 1).
		int axe1x_8 			= 0;
		
		cj.axis 				= new Vector3(axe1x_8, cj.axis.y, cj.axis.z)	;
		
		int axe2x_8 			= 0;
		
		cj.axis 				= new Vector3(cj.axis.x, axe2x_8, cj.axis.z)	;
		
		int axe3x_8 			= 1;
		
		cj.axis 				= new Vector3(cj.axis.x, cj.axis.y, axe3x_8)	;
		
		// The swing axis becomes (0, 1, 0), the same for every leg joint.
		int ax_sw_x8 			= 0;
		
		cj.swingAxis 			= new Vector3(ax_sw_x8, cj.swingAxis.y, cj.swingAxis.z)	;
		
		int ax_sw_y8 			= 1;
		
		cj.swingAxis 			= new Vector3(cj.swingAxis.x, ax_sw_y8, cj.swingAxis.z)	;
		
		int ax_sw_z8 			= 0;
		
		cj.swingAxis 			= new Vector3(cj.swingAxis.x, cj.swingAxis.y, ax_sw_z8)	;
		
		int low_t8 				= -20;
		
		SoftJointLimit ls8 		= cj.lowTwistLimit;
		ls8.limit 				= low_t8;
		cj.lowTwistLimit 		= ls8;
		
		int high_t8 			= 20;
		SoftJointLimit hs8 		= cj.highTwistLimit;
		hs8.limit 				= high_t8;
		cj.highTwistLimit 		= hs8;
		
		// Thighs twist from -20 to 20 and swing up to 30.
		int swing1_8 			= 30;
		
		SoftJointLimit swing1_s8 = cj.swing1Limit;
		swing1_s8.limit 		= swing1_8;
		cj.swing1Limit 			= swing1_s8;
		
		character_joint.Add(cj);
	
		//BIP_R THIGH
		cj 						= mp_biped.bip_r_thigh.gameObject.AddComponent(typeof(CharacterJoint)) as CharacterJoint;
		cj.connectedBody 		= mp_biped.bip.rigidbody;
		
		int axe1x_9 			= 0;
		
		cj.axis 				= new Vector3(axe1x_9, cj.axis.y, cj.axis.z)	;
		
		int axe2x_9 			= 0;
		
		cj.axis 				= new Vector3(cj.axis.x, axe2x_9, cj.axis.z)	;
		
		int axe3x_9 			= 1;
		
		cj.axis 				= new Vector3(cj.axis.x, cj.axis.y, axe3x_9)	;
		
		int ax_sw_x9 			= 0;
		
		cj.swingAxis 			= new Vector3(ax_sw_x9, cj.swingAxis.y, cj.swingAxis.z)	;
		
		int ax_sw_y9 			= 1;
		
		cj.swingAxis 			= new Vector3(cj.swingAxis.x, ax_sw_y9, cj.swingAxis.z)	;
		
		int ax_sw_z9 			= 0;
		
		cj.swingAxis 			= new Vector3(cj.swingAxis.x, cj.swingAxis.y, ax_sw_z9)	;
		
		int low_t9 				= -20;
		
		SoftJointLimit ls9 		= cj.lowTwistLimit;
		ls9.limit 				= low_t9;
		cj.lowTwistLimit 		= ls9;
		
		int high_t9 			= 20;
		SoftJointLimit hs9 		= cj.highTwistLimit;
		hs9.limit 				= high_t9;
		cj.highTwistLimit 		= hs9;
		
		int swing1_9 			= 30;
		
		SoftJointLimit swing1_s9 = cj.swing1Limit;
		swing1_s9.limit 		= swing1_9;
		cj.swing1Limit 			= swing1_s9;
		
		character_joint.Add(cj);
	
		//BIP_L CALF
		cj 						= mp_biped.bip_l_calf.gameObject.AddComponent(typeof(CharacterJoint)) as CharacterJoint;
		// The calf hangs from the thigh on its own side.
		cj.connectedBody 		= mp_biped.bip_l_thigh.rigidbody;
		
		int axe1x_10 			= 0;
		
		cj.axis 				= new Vector3(axe1x_10, cj.axis.y, cj.axis.z)	;
		
		int axe2x_10 			= 0;
		
		cj.axis 				= new Vector3(cj.axis.x, axe2x_10, cj.axis.z)	;
		
		int axe3x_10 			= 1;
		
		cj.axis 				= new Vector3(cj.axis.x, cj.axis.y, axe3x_10)	;
		
		int ax_sw_x10 			= 0;
		
		cj.swingAxis 			= new Vector3(ax_sw_x10, cj.swingAxis.y, cj.swingAxis.z)	;
		
		int ax_sw_y10 			= 1;
		
		cj.swingAxis 			= new Vector3(cj.swingAxis.x, ax_sw_y10, cj.swingAxis.z)	;
		
		int ax_sw_z10 			= 0;
		
		cj.swingAxis 			= new Vector3(cj.swingAxis.x, cj.swingAxis.y, ax_sw_z10)	;
		
		// Like the forearms, calves twist one way only, from -80 to 0, with no swing.
		int low_t10 			= -80;
		
		SoftJointLimit ls10 	= cj.lowTwistLimit;
		ls10.limit 				= low_t10;
		cj.lowTwistLimit 		= ls10;
		
		int high_t10 			= 0;
		SoftJointLimit hs10 	= cj.highTwistLimit;
		hs10.limit 				= high_t10;
		cj.highTwistLimit 		= hs10;
		
		int swing1_10 			= 0;
		
		SoftJointLimit swing1_s10 = cj.swing1Limit;
		swing1_s10.limit 		= swing1_10;
		cj.swing1Limit 			= swing1_s10;
		
		character_joint.Add(cj);
		
		//BIP_R CALF
		cj 						= mp_biped.bip_r_calf.gameObject.AddComponent(typeof(CharacterJoint)) as CharacterJoint;
		// Same setup as the left calf, parented to the right thigh.
		cj.connectedBody 		= mp_biped.bip_r_thigh.rigidbody;
		
		int axe1x_11 			= 0;
		
		cj.axis 				= new Vector3(axe1x_11, cj.axis.y, cj.axis.z)	;
		
		
		int axe2x_11 			= 0;
		
		cj.axis 				= new Vector3(cj.axis.x, axe2x_11, cj.axis.z)	;

		int axe3x_11 			= 1;
		
		cj.axis 				= new Vector3(cj.axis.x, cj.axis.y, axe3x_11)	;
		
		int ax_sw_x11 			= 0;
		
		cj.swingAxis 			= new Vector3(ax_sw_x11, cj.swingAxis.y, cj.swingAxis.z)	;
		
		int ax_sw_y11 			= 1;
		
		cj.swingAxis 			= new Vector3(cj.swingAxis.x, ax_sw_y11, cj.swingAxis.z)	;
		
		int ax_sw_z11 			= 0;
		
		cj.swingAxis 			= new Vector3(cj.swingAxis.x, cj.swingAxis.y, ax_sw_z11)	;

		int low_t11 			= -80;
		
		SoftJointLimit ls11 	= cj.lowTwistLimit;
		ls11.limit 				= low_t11;
		cj.lowTwistLimit 		= ls11;
		
		int high_t11 			= 0;
		SoftJointLimit hs11 	= cj.highTwistLimit;
		hs11.limit 				= high_t11;
		cj.highTwistLimit 		= hs11;
		
		int swing1_11 			= 0;
		
		SoftJointLimit swing1_s11 	= cj.swing1Limit;
		swing1_s11.limit 		= swing1_11;
		cj.swing1Limit 			= swing1_s11;
		
		// This is the eleventh joint, so each list now holds eleven entries from this call.
		character_joint.Add(cj);
	}

	/// <summary>
	/// Destroy all physic
	/// </summary>
	public override void DeletePhysic()
	{
		// Joints are destroyed before Rigidbodies because each joint depends on the Rigidbody on
		// its GameObject. DestroyImmediate is used because the class runs in edit mode, where
		// deferred destruction is not available.
		for(int i = 0; i < character_joint.Count; i++)
			DestroyImmediate(character_joint[i]);
		
		// Clearing drops the references to the destroyed joints so a later CreatePhysic starts
		// from empty lists.
		character_joint.Clear();
		
		// Once the joints are gone, the Rigidbodies no longer have components depending on them.
		for(int i = 0; i < _rigid_body.Count; i++)
			DestroyImmediate(_rigid_body[i]);
		
		_rigid_body.Clear();
		
		// Colliders have no dependents here, so they go last.
		for(int i = 0; i < component.Count; i++)
			DestroyImmediate(component[i]);
		
		// After this all three lists are empty, and CreatePhysic can rebuild the ragdoll without
		// leftovers being tracked.
		component.Clear();
	}
	
	/// <summary>
	/// This override does nothing, so no per-call behavior is added beyond building and removing
	/// the physics.
	/// </summary>
	public override void Main()
	{
	}
}
