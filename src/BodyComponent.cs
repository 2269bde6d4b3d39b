/*
 * Turns one sprite part of a character into a ragdoll piece and registers it on its
 * PlayerController. AddPhysics runs first: it stores the controller and writes this component into
 * the controller slot that matches bodyType. When asked, it also adds a Rigidbody2D, mass and drag
 * values for that part type, and a physics material. AddJoint must run only after every part has
 * run AddPhysics, because it reads sibling parts' Rgdbody2D through the controller to join each
 * part to the next. It hands the joints back to the controller and the arm controllers.
 * InitWoundList points this part at one of four shared wound lists held in GameData.
 */
using UnityEngine;
using System.Collections.Generic;

public class BodyComponent : MonoBehaviour
{
	/// <summary>
	/// Selects the branch taken in both AddPhysics and AddJoint, and so which controller field this
	/// component fills and which joints it owns.
	/// </summary>
	public BodyType bodyType;
	/// <summary>
	/// Created only when AddPhysics is called with needPhysics true; otherwise it stays null, and
	/// Rgdbody2D hands null to any joint that connects to this part.
	/// </summary>
	protected Rigidbody2D rgdbody2D;
	protected SpriteRenderer spriteRenderer;
	private PolygonCollider2D bodyCollider2D;
	/// <summary>
	/// Assigned a list held by GameData rather than a new one, so every part of the same kind
	/// shares the same list object.
	/// </summary>
	protected List<Wound> woundList;
	/// <summary>
	/// Null until AddPhysics runs; AddJoint and InitWoundList dereference it, so they require
	/// AddPhysics to have been called first.
	/// </summary>
	protected PlayerController playerController;
	public Rigidbody2D Rgdbody2D{
		get{
			return rgdbody2D;
		}
	}
	public SpriteRenderer SpriteRenderer{
		get{
			return spriteRenderer;
		}
	}
	public PlayerController PlayerController
	{
		get
		{
			return playerController;
		}
	}
	/// <summary>
	/// With needPhysics false no body or material is made, but the controller slot, the sprite and,
	/// for a hat, the collider and placement are still set up.
	/// </summary>
	public void AddPhysics(PlayerController pc, bool needPhysics)
	{
		playerController = pc;
		// Both stay null without physics; every per-type material write sits inside a needPhysics
		// block, so a null material is never dereferenced.
		PhysicsMaterial2D bodyMat = null;
		PolygonCollider2D pCollider = null;

		if (needPhysics) {
			rgdbody2D = gameObject.AddComponent<Rigidbody2D> ();
			// Continuous detection keeps light, fast parts from passing through thin colliders
			// between physics steps.
			rgdbody2D.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
			bodyMat = new PhysicsMaterial2D ();
			// Uses a collider already on the object; if there is none this returns null and the
			// material step at the end is skipped.
			pCollider = gameObject.GetComponent<PolygonCollider2D> ();
		}

		// Fetched regardless of needPhysics; the hat branch assigns a sprite through it, so a hat
		// object must carry a SpriteRenderer.
		spriteRenderer = GetComponent<SpriteRenderer>();

		// Part types that never set friction or bounciness keep the new material's default values,
		// and parts with no matching case only get the generic steps that follow.
		switch (bodyType)
		{
			case BodyType.hat:
				playerController.hatComponent = this;
				if (needPhysics) {
					// AddJoint creates no joint for the hat, so once it has a body these drag,
					// gravity and mass values alone decide how it falls and slides.
					rgdbody2D.mass = 0.01f;
					rgdbody2D.drag = 2f;
					rgdbody2D.angularDrag = 1f;
					bodyMat.friction = Utility.HatFriction;
					rgdbody2D.gravityScale = 0.5f;
				}

				// Requires HelmetData to be non-null; the sprite comes from the Resources path
				// "shop/item/" plus its icon name, and a missing asset leaves the sprite null.
				HelmetData data = playerController.HelmetData;
				spriteRenderer.sprite = Resources.Load<Sprite> ("shop/item/" + data.iconName);

				// The hat gets a fresh collider even when needPhysics is false; it then receives
				// the material at the end, which is null in that case.
				pCollider = gameObject.AddComponent<PolygonCollider2D> ();
				// Offset and rotation are local, so the hat is placed relative to its parent's
				// transform.
				transform.localPosition = new Vector3(data.helmetOffset.x, data.helmetOffset.y, 0f);
				transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, data.helmetRotate));
				break;
			case BodyType.head:
				playerController.headComponent = this;
				if (needPhysics) {
					rgdbody2D.mass =0.2f;
					bodyMat.friction = Utility.HeadFriction;
				}
				break;
			case BodyType.trunk:
				playerController.bodyComponent = this;
				if (needPhysics) {
					rgdbody2D.mass = 0.7f;
					rgdbody2D.angularDrag = 0;
					bodyMat.friction = Utility.BodyFriction;
					bodyMat.bounciness = Utility.BodyBounce;
				}
				break;
			case BodyType.hip:
				playerController.hipComponent = this;
				if (needPhysics) {
					rgdbody2D.mass = 1.2f;
					bodyMat.friction = Utility.BodyFriction;
					bodyMat.bounciness = Utility.BodyBounce;
					// The hip is the only part moved to a separate layer.
					gameObject.layer = Utility.HipLayerId;
				}
				break;
			case BodyType.gun_wrapper:
				playerController.gunWrapperComponent = this;
				if (needPhysics)
				{
					rgdbody2D.mass = 0;
				}
				break;
			// Arm, hand and gun parts are made Static, so physics does not move them; their mass
			// and drag take effect only if other code later switches them to Dynamic.
			case BodyType.front_bigarm:
				playerController.frontBigarmComponent = this;
				if (needPhysics) {
					rgdbody2D.mass = 0.2f;
					rgdbody2D.bodyType = RigidbodyType2D.Static;
				}
				break;
			case BodyType.back_bigarm:
				playerController.backBigarmComponent = this;
				if (needPhysics) {
					rgdbody2D.mass = 0.2f;
					rgdbody2D.bodyType = RigidbodyType2D.Static;
				}
				break;
			case BodyType.front_forearm:
				playerController.frontForearmComponent = this;
				if (needPhysics) {
					rgdbody2D.mass = 0.1f;
					rgdbody2D.bodyType = RigidbodyType2D.Static;
				}
				break;
			case BodyType.back_forearm:
				playerController.backForearmComponent = this;
				if (needPhysics) {
					rgdbody2D.mass = 0.1f;
					rgdbody2D.bodyType = RigidbodyType2D.Static;
				}
				break;
			case BodyType.front_hand:
				playerController.frontHandComponent = this;
				if (needPhysics) {
					rgdbody2D.mass = 0.05f;
					rgdbody2D.bodyType = RigidbodyType2D.Static;
				}
				break;
			case BodyType.back_hand:
				playerController.backHandComponent = this;
				if (needPhysics) {
					rgdbody2D.mass = 0.05f;
					rgdbody2D.bodyType = RigidbodyType2D.Static;
				}
				break;
			case BodyType.front_gun:
				playerController.frontGunComponent = this;
				if (needPhysics) {
					rgdbody2D.mass = 0.15f;
					rgdbody2D.drag = 1f;
					rgdbody2D.angularDrag = 0.3f;
					rgdbody2D.bodyType = RigidbodyType2D.Static;
				}
				break;
			case BodyType.back_gun:
				playerController.backGunComponent = this;
				if (needPhysics) {
					rgdbody2D.mass = 0.15f;
					rgdbody2D.drag = 1f;
					rgdbody2D.angularDrag = 0.3f;
					rgdbody2D.bodyType = RigidbodyType2D.Static;
				}
				break;
			case BodyType.front_thigh:
				playerController.frontThighComponent = this;
				if (needPhysics) {
					rgdbody2D.mass = 0.3f;
					bodyMat.friction = Utility.BodyFriction;
					bodyMat.bounciness = Utility.BodyBounce;
				}
				break;
			case BodyType.back_thigh:
				playerController.backThighComponent = this;
				if (needPhysics) {
					rgdbody2D.mass = 0.3f;
					bodyMat.friction = Utility.BodyFriction;
					bodyMat.bounciness = Utility.BodyBounce;
				}
				break;
			case BodyType.front_shank:
				playerController.frontShankComponent = this;
				if (needPhysics) {
					rgdbody2D.mass = 0.1f;
					bodyMat.friction = Utility.BodyFriction;
					bodyMat.bounciness = Utility.BodyBounce;
				}
				break;
			case BodyType.back_shank:
				playerController.backShankComponent = this;
				if (needPhysics) {
					rgdbody2D.mass = 0.1f;
					bodyMat.friction = Utility.BodyFriction;
					bodyMat.bounciness = Utility.BodyBounce;
				}
				break;
			case BodyType.front_shose:
				playerController.frontShoseComponent = this;
				if (needPhysics) {
					rgdbody2D.mass = 0.05f;
					bodyMat.friction = Utility.ShoseFriction;
				}
				break;
			case BodyType.back_shose:
				playerController.backShoseComponent = this;
				if (needPhysics) {
					rgdbody2D.mass = 0.05f;
					bodyMat.friction = Utility.ShoseFriction;
				}
				break;
		}
		// A null bodyMat is assigned here when needPhysics is false and a hat collider exists.
		if (pCollider != null) {
			pCollider.sharedMaterial = bodyMat;
		}
		// Every body created above is extrapolated, so its drawn position runs ahead from its last
		// velocity between physics steps.
		if (rgdbody2D != null) {
			rgdbody2D.interpolation = RigidbodyInterpolation2D.Extrapolate;
		}

	}

	/// <summary>
	/// Joints live on the part nearer the hip and connect to the next part outward: hip to trunk,
	/// thighs and gun wrapper; trunk to head and upper arms; thigh to shank; shank to shoe; upper
	/// arm to forearm; forearm to hand; hand to gun. Part types with no case here get no joint.
	/// Each referenced controller field must already hold a component, or a NullReferenceException
	/// follows.
	/// </summary>
	public void AddJoint()
	{
		HingeJoint2D joint;
		switch (bodyType)
		{
		case BodyType.hip:
		{
			joint = gameObject.AddComponent<HingeJoint2D> ();
			HingeJoint2D frontJoint = gameObject.AddComponent<HingeJoint2D> ();
			HingeJoint2D backJoint = gameObject.AddComponent<HingeJoint2D> ();
			FixedJoint2D gunJoint = gameObject.AddComponent<FixedJoint2D> ();
			// The hip links to the trunk, and the trunk case links to the head, forming the chain
			// hip, trunk, head.
			joint.connectedBody = playerController.bodyComponent.Rgdbody2D;

			JointAngleLimits2D hiplimit = new JointAngleLimits2D ();
			joint.useLimits = true;
			// Anchors are set only for Woman and Man; any other skeleton type leaves each anchor
			// at its default.
			switch(playerController.SkType)
			{
			case SkeletonType.Woman:
				joint.anchor = new Vector2 (0, 0.11f);
				break;
			case SkeletonType.Man:
				joint.anchor = new Vector2 (0, 0.31f);
				break;
			}

			// Enemy and Player share the same limits here; a PlayerType that is neither leaves both
			// limits at 0.
			if (playerController.PlayerType == PlayerType.Enemy) {
				hiplimit.min = -30f;
				hiplimit.max = 30f;

			} else if (playerController.PlayerType == PlayerType.Player) {
				hiplimit.min = -30f;
				hiplimit.max = 30f;
			}
			joint.limits = hiplimit;
			// With auto-configure on, the connected anchor is computed to match this anchor's
			// current world position, so the pose at the moment of creation becomes the joint's
			// rest pose.
			joint.autoConfigureConnectedAnchor = true;

			frontJoint.connectedBody = playerController.frontThighComponent.Rgdbody2D;
			frontJoint.useLimits = true;
			JointAngleLimits2D frontHiplimit = new JointAngleLimits2D ();
			switch (playerController.SkType) {
			case SkeletonType.Woman:
				if (playerController.PlayerType == PlayerType.Enemy) {
					frontJoint.anchor = new Vector2 (0, -0.09f);
				} else if (playerController.PlayerType == PlayerType.Player) {
					frontJoint.anchor = new Vector2 (0, -0.09f);
				}
				break;
			case SkeletonType.Man:
				if (playerController.PlayerType == PlayerType.Enemy) {
					frontJoint.anchor = new Vector2 (-0.02f, -0.02f);
				} else if (playerController.PlayerType == PlayerType.Player) {
					frontJoint.anchor = new Vector2 (-0.02f, -0.02f);
				}
				break;
			}

			// The Enemy and Player ranges mirror each other, negated and swapped: Enemy allows -75
			// to 90 and Player -90 to 75. The back thigh below does the same with -115 to 50
			// against -50 to 115.
			if (playerController.PlayerType == PlayerType.Enemy) {
				frontHiplimit.min = -75;
				frontHiplimit.max = 90;
			} else if (playerController.PlayerType == PlayerType.Player) {
				frontHiplimit.min = -90;
				frontHiplimit.max = 75;
			}
			frontJoint.limits = frontHiplimit;
			frontJoint.autoConfigureConnectedAnchor = true;

			backJoint.connectedBody = playerController.backThighComponent.Rgdbody2D;
			backJoint.useLimits = true;
			JointAngleLimits2D backHiplimit = new JointAngleLimits2D ();
			switch (playerController.SkType) {
			case SkeletonType.Woman:
				if (playerController.PlayerType == PlayerType.Enemy) {
					backJoint.anchor = new Vector2 (0, -0.09f);
				} else if (playerController.PlayerType == PlayerType.Player) {
					backJoint.anchor = new Vector2 (0, -0.09f);
				}
				break;
			case SkeletonType.Man:
				if (playerController.PlayerType == PlayerType.Enemy) {
					backJoint.anchor = new Vector2 (-0.02f, -0.02f);
				} else if (playerController.PlayerType == PlayerType.Player) {
					backJoint.anchor = new Vector2 (-0.02f, -0.02f);
				}
				break;
			}

			if (playerController.PlayerType == PlayerType.Enemy) {
				backHiplimit.min = -115f;
				backHiplimit.max = 50;
			} else if (playerController.PlayerType == PlayerType.Player) {
				backHiplimit.min = -50;
				backHiplimit.max = 115;
			}
			backJoint.limits = backHiplimit;
			backJoint.autoConfigureConnectedAnchor = true;

			// The hip welds the gun wrapper with a FixedJoint2D, so the two keep their relative
			// position and angle. This joint is kept only locally and is not stored on the
			// controller.
			gunJoint.connectedBody = playerController.gunWrapperComponent.Rgdbody2D;

			// Storing the joints lets the controller reach the hip's hinges after setup.
			playerController.bodyJoint = joint;
			playerController.frontThighJoint = frontJoint;
			playerController.backThighJoint = backJoint;
			gunJoint.autoConfigureConnectedAnchor = true;
		}
			break;
		case BodyType.trunk:
		{
			joint = gameObject.AddComponent<HingeJoint2D> ();
			HingeJoint2D frontJoint = gameObject.AddComponent<HingeJoint2D> ();
			HingeJoint2D backJoint = gameObject.AddComponent<HingeJoint2D> ();
			joint.connectedBody = playerController.headComponent.Rgdbody2D;

			joint.useLimits = true;
			// The neck limit is ±40 degrees for every player type, unlike the mirrored hip ranges.
			JointAngleLimits2D bodylimit = new JointAngleLimits2D ();
			switch (playerController.SkType) {
			case SkeletonType.Woman:
				joint.anchor = new Vector2 (0, 0.88f);
				break;
			case SkeletonType.Man:
				joint.anchor = new Vector2 (0, 0.75f);
				break;
			}
			bodylimit.min = -40f;
			bodylimit.max = 40;
			joint.limits = bodylimit;
			joint.autoConfigureConnectedAnchor = true;

			frontJoint.connectedBody = playerController.frontBigarmComponent.Rgdbody2D;
			switch (playerController.SkType) {
			case SkeletonType.Woman:
				if (playerController.PlayerType == PlayerType.Enemy) {
					frontJoint.anchor = new Vector2 (-0.17f, 0.47f);
				} else if (playerController.PlayerType == PlayerType.Player) {
					frontJoint.anchor = new Vector2 (-0.17f, 0.47f);
				}
				break;
			case SkeletonType.Man:
				if (playerController.PlayerType == PlayerType.Enemy) {
					frontJoint.anchor = new Vector2 (-0.23f, 0.32f);
				} else if (playerController.PlayerType == PlayerType.Player) {
					frontJoint.anchor = new Vector2 (-0.23f, 0.32f);
				}
				break;
			}

			// Shoulder hinges are created unlimited and disabled, then given to the arm
			// controllers, which hold the only references for enabling them.
			frontJoint.useLimits = false;
			frontJoint.enabled = false;
			frontJoint.autoConfigureConnectedAnchor = true;

			playerController.frontArmController.bigArmJoint = frontJoint;

			backJoint.connectedBody = playerController.backBigarmComponent.Rgdbody2D;
			switch (playerController.SkType) {
			case SkeletonType.Woman:
				if (playerController.PlayerType == PlayerType.Enemy) {
					backJoint.anchor = new Vector2 (-0.17f, 0.47f);
				} else if (playerController.PlayerType == PlayerType.Player) {
					backJoint.anchor = new Vector2 (-0.17f, 0.47f);
				}
				break;
			case SkeletonType.Man:
				if (playerController.PlayerType == PlayerType.Enemy) {
					backJoint.anchor = new Vector2 (-0.23f, 0.32f);
				} else if (playerController.PlayerType == PlayerType.Player) {
					backJoint.anchor = new Vector2 (-0.23f, 0.32f);
				}
				break;
			}

			backJoint.useLimits = false;
			backJoint.enabled = false;
			backJoint.autoConfigureConnectedAnchor = true;

			playerController.backArmController.bigArmJoint = backJoint;

			playerController.headJoint = joint;
		 } 
			break;
		case BodyType.front_thigh:
		{
			joint = gameObject.AddComponent<HingeJoint2D> ();
			joint.connectedBody = playerController.frontShankComponent.Rgdbody2D;
			joint.useLimits = true;
			joint.autoConfigureConnectedAnchor = true;
			JointAngleLimits2D limit = new JointAngleLimits2D ();
			switch (playerController.SkType) {
			case SkeletonType.Woman:
				joint.anchor = new Vector2 (0, -0.5f);
				break;
			case SkeletonType.Man:
				if (playerController.PlayerType == PlayerType.Enemy) {
					joint.anchor = new Vector2 (-0.03f, -0.49f);
				} else if (playerController.PlayerType == PlayerType.Player) {
					joint.anchor = new Vector2 (-0.03f, -0.49f);
				}
				break;
			}
			// Knee ranges mirror between types: Enemy gets min 130 and max -10, Player gets min 10
			// and max -130. A PlayerType that is neither leaves both limits at 0.
			if (playerController.PlayerType == PlayerType.Enemy) {
				limit.min = 130;
				limit.max = -10;
			} else if (playerController.PlayerType == PlayerType.Player) {
				limit.min = 10;
				limit.max = -130;
			}
			joint.limits = limit;

			playerController.frontShankJoint = joint;
		}
			break;
		case BodyType.front_shank:
		{
			// This joint is not stored anywhere; it is reachable only through the shank's
			// components.
			joint = gameObject.AddComponent<HingeJoint2D> ();
			joint.connectedBody = playerController.frontShoseComponent.Rgdbody2D;
			// Both skeleton types use the same ankle anchor, (0, -0.64).
			switch (playerController.SkType) {
			case SkeletonType.Woman:
				joint.anchor = new Vector2 (0, -0.64f);
				break;
			case SkeletonType.Man:
				joint.anchor = new Vector2 (0, -0.64f);
				break;
			}
			joint.useLimits = true;
			JointAngleLimits2D limit = new JointAngleLimits2D ();
			// The ankle bends ±30 degrees for every skeleton and player type.
			limit.min = -30f;
			limit.max = 30f;
			joint.limits = limit;
			joint.autoConfigureConnectedAnchor = true;
		}
			break;
		case BodyType.back_thigh:
		{
			joint = gameObject.AddComponent<HingeJoint2D> ();
			joint.connectedBody = playerController.backShankComponent.Rgdbody2D;
			joint.useLimits = true;
			JointAngleLimits2D limit = new JointAngleLimits2D ();
			switch (playerController.SkType) {
			case SkeletonType.Woman:
				joint.anchor = new Vector2 (0, -0.5f);
				break;
			case SkeletonType.Man:
				if (playerController.PlayerType == PlayerType.Enemy) {
					joint.anchor = new Vector2 (-0.03f, -0.49f);
				} else if (playerController.PlayerType == PlayerType.Player) {
					joint.anchor = new Vector2 (-0.03f, -0.49f);
				}
				break;
			}
			if (playerController.PlayerType == PlayerType.Enemy) {
				limit.min = 130;
				limit.max = -10;
			} else if (playerController.PlayerType == PlayerType.Player) {
				limit.min = 10;
				limit.max = -130;
			}
			joint.limits = limit;

			playerController.backShankJoint = joint;
			joint.autoConfigureConnectedAnchor = true;
		}
			break;
		case BodyType.back_shank:
		{
			joint = gameObject.AddComponent<HingeJoint2D> ();
			joint.connectedBody = playerController.backShoseComponent.Rgdbody2D;
			switch (playerController.SkType) {
			case SkeletonType.Woman:
				joint.anchor = new Vector2 (0, -0.64f);
				break;
			case SkeletonType.Man:
				joint.anchor = new Vector2 (0, -0.64f);
				break;
			}
			joint.useLimits = true;
			JointAngleLimits2D limit = new JointAngleLimits2D ();
			limit.min = -30f;
			limit.max = 30f;
			joint.limits = limit;
			joint.autoConfigureConnectedAnchor = true;
		}
			break;
		case BodyType.front_bigarm:
		{
			joint = gameObject.AddComponent<HingeJoint2D> ();
			
			joint.connectedBody = playerController.frontForearmComponent.Rgdbody2D;
			joint.useLimits = true;
			JointAngleLimits2D limit = new JointAngleLimits2D ();
			switch (playerController.SkType) {
			case SkeletonType.Woman:
				joint.anchor = new Vector2 (0, -0.35f);
				break;
			case SkeletonType.Man:
				if (playerController.PlayerType == PlayerType.Enemy) {
					joint.anchor = new Vector2 (-0.03f, -0.32f);
				} else if (playerController.PlayerType == PlayerType.Player) {
					joint.anchor = new Vector2 (-0.03f, -0.32f);
				}
				break;
			}
			// Elbow ranges mirror between types (Enemy -40 to 90, Player -90 to 40), and the joint
			// starts disabled until the arm controller turns it on.
			if (playerController.PlayerType == PlayerType.Enemy) {
				limit.min = -40;
				limit.max = 90;
			} else if (playerController.PlayerType == PlayerType.Player) {
				limit.min = -90;
				limit.max = 40;
			}
			joint.limits = limit;
			joint.enabled = false;
			joint.autoConfigureConnectedAnchor = true;
			playerController.frontArmController.foreArmJoint = joint;
		}
			break;
		case  BodyType.front_forearm:
		{
			// The hand uses a FixedJoint2D rather than a hinge, so when enabled it is locked
			// rigidly to the forearm at this anchor.
			FixedJoint2D handJoint = gameObject.AddComponent<FixedJoint2D> ();
			handJoint.connectedBody = playerController.frontHandComponent.Rgdbody2D;
			switch (playerController.SkType) {
			case SkeletonType.Woman:
				if (playerController.PlayerType == PlayerType.Enemy) {
					handJoint.anchor = new Vector2 (-0.03f, -0.27f);
				} else if (playerController.PlayerType == PlayerType.Player) {
					handJoint.anchor = new Vector2 (-0.03f, -0.27f);
				}
				break;
			case SkeletonType.Man:
				if (playerController.PlayerType == PlayerType.Enemy) {
					handJoint.anchor = new Vector2 (-0.033f, -0.39f);
				} else if (playerController.PlayerType == PlayerType.Player) {
					handJoint.anchor = new Vector2 (-0.033f, -0.39f);
				}
				break;
			}
			handJoint.enabled = false;
			handJoint.autoConfigureConnectedAnchor = true;
			playerController.frontArmController.handJoint = handJoint;
		}
			break;
		case BodyType.back_bigarm:
		{
			joint = gameObject.AddComponent<HingeJoint2D> ();
			joint.connectedBody = playerController.backForearmComponent.Rgdbody2D;
			joint.useLimits = true;
			JointAngleLimits2D limit = new JointAngleLimits2D ();
			switch (playerController.SkType) {
			case SkeletonType.Woman:
				joint.anchor = new Vector2 (0, -0.35f);
				break;
			case SkeletonType.Man:
				if (playerController.PlayerType == PlayerType.Enemy) {
					joint.anchor = new Vector2 (-0.03f, -0.32f);
				} else if (playerController.PlayerType == PlayerType.Player) {
					joint.anchor = new Vector2 (-0.03f, -0.32f);
				}
				break;
			}
			if (playerController.PlayerType == PlayerType.Enemy) {
				limit.min = -40;
				limit.max = 90;

			} else if (playerController.PlayerType == PlayerType.Player) {
				limit.min = -90;
				limit.max = 40;
			}
			joint.limits = limit;
			joint.enabled = false;
			joint.autoConfigureConnectedAnchor = true;
			playerController.backArmController.foreArmJoint = joint;
		}
			break;
		case BodyType.back_forearm:
		{
			FixedJoint2D handJoint = gameObject.AddComponent<FixedJoint2D> ();
			handJoint.connectedBody = playerController.backHandComponent.Rgdbody2D;
			switch (playerController.SkType) {
			case SkeletonType.Woman:
				if (playerController.PlayerType == PlayerType.Enemy) {
					handJoint.anchor = new Vector2 (-0.03f, -0.27f);
				} else if (playerController.PlayerType == PlayerType.Player) {
					handJoint.anchor = new Vector2 (-0.03f, -0.27f);
				}
				break;
			case SkeletonType.Man:
				if (playerController.PlayerType == PlayerType.Enemy) {
					handJoint.anchor = new Vector2 (-0.033f, -0.39f);
				} else if (playerController.PlayerType == PlayerType.Player) {
					handJoint.anchor = new Vector2 (-0.033f, -0.39f);
				}
				break;
			}
			handJoint.enabled = false;
			handJoint.autoConfigureConnectedAnchor = true;
			playerController.backArmController.handJoint = handJoint;
		}
			break;
		case BodyType.front_hand:
		{
			// The gun part is optional; without a front gun component no joint is made and the arm
			// controller's gunJoint stays unset.
			if (playerController.frontGunComponent != null) {
				FixedJoint2D gunJoint = gameObject.AddComponent<FixedJoint2D> ();
				
				gunJoint.connectedBody = playerController.frontGunComponent.Rgdbody2D;

				gunJoint.enabled = false;
				gunJoint.autoConfigureConnectedAnchor = true;
				playerController.frontArmController.gunJoint = gunJoint;
			}
		}
			break;
		case BodyType.back_hand:
		{
			if (playerController.backGunComponent != null) {
				FixedJoint2D gunJoint = gameObject.AddComponent<FixedJoint2D> ();
				
				gunJoint.connectedBody = playerController.backGunComponent.Rgdbody2D;

				gunJoint.enabled = false;
				gunJoint.autoConfigureConnectedAnchor = true;
				playerController.backArmController.gunJoint = gunJoint;
			}
		}
			break;
		}


	}

	/// <summary>
	/// Empty here, so a hit does nothing unless a subclass overrides this method.
	/// </summary>
	public virtual void Shooted(Projectile projectile)
	{

	}

	/// <summary>
	/// Any PlayerType other than Enemy takes the player lists; head parts get the head-specific
	/// list and every other part the general one.
	/// </summary>
	protected void InitWoundList()
	{
		if (playerController.PlayerType == PlayerType.Enemy)
		{
			if (bodyType == BodyType.head)
			{
				woundList = GameData.Instance.dataUnion.enemyHeadWoundList;
			}
			else
			{
				woundList = GameData.Instance.dataUnion.enemyWoundList;
			}
		}
		else
		{
			if (bodyType == BodyType.head)
			{
				woundList = GameData.Instance.dataUnion.playerHeadWoundList;
			}
			else
			{
				woundList = GameData.Instance.dataUnion.playerWoundList;
			}

		}
	}
}
