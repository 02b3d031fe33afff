/*
 * Builds a hidden physics copy of this bone hierarchy and drives the visible bones from it. Start
 * clones the object and keeps joints, bodies and colliders only on the clone. It then pairs clone
 * bones that have a Rigidbody with visible bones by boneName. Each FixedUpdate moves the clone's
 * root body to this transform, then copies each paired clone bone's local pose onto its visible
 * bone, so the clone's root must carry a Rigidbody.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkeletonUtilityKinematicShadow : MonoBehaviour {
	public Transform parent;
	private Dictionary<Transform,Transform> shadowTable;

	private GameObject shadowRoot;
	public bool hideShadow = true;

	void Start () {
		shadowRoot = (GameObject)Instantiate(gameObject);
		if(hideShadow)
			shadowRoot.hideFlags = HideFlags.HideInHierarchy;

		if(parent == null)
			shadowRoot.transform.parent = transform.root;
		else
			shadowRoot.transform.parent = parent;

		shadowTable = new Dictionary<Transform,Transform>();
		// Removing this script from the clone keeps the clone from building a shadow of its own.
		Destroy(shadowRoot.GetComponent<SkeletonUtilityKinematicShadow>());
		shadowRoot.transform.position = transform.position;
		shadowRoot.transform.rotation = transform.rotation;

		// The distance to one unit along local x is the world scale, e.g. 0.5, and anchors are
		// multiplied by it, so an anchor of (2,0,0) becomes (1,0,0) once the clone's scale is
		// reset to one.
		Vector3 scaleOffset = transform.TransformPoint(Vector3.right);
		float scale = Vector3.Distance(transform.position,scaleOffset);
		shadowRoot.transform.localScale = Vector3.one;

		Joint[] shadowSubJoints = shadowRoot.GetComponentsInChildren<Joint>();
		foreach(Joint j in shadowSubJoints)
			j.connectedAnchor *= scale;

		Joint[] subJoints = GetComponentsInChildren<Joint>();
		foreach(Joint j in subJoints)
			Destroy(j);

		Rigidbody[] subBodies = GetComponentsInChildren<Rigidbody>();
		foreach(Rigidbody b in subBodies)
			Destroy(b);

		Collider[] subColliders = GetComponentsInChildren<Collider>();
		foreach(Collider c in subColliders)
			Destroy(c);

		SkeletonUtilityBone[] shadowBones = shadowRoot.GetComponentsInChildren<SkeletonUtilityBone>();
		SkeletonUtilityBone[] bones = GetComponentsInChildren<SkeletonUtilityBone>();

		foreach(SkeletonUtilityBone b in bones){
			if(b.gameObject == this.gameObject)
				continue;

			foreach(SkeletonUtilityBone b2 in shadowBones){
				if(b2.GetComponent<Rigidbody>() == null)
					continue;

				if(b2.boneName == b.boneName){
					shadowTable.Add(b2.transform,b.transform);
					break;
				}
			}
		}

		foreach(SkeletonUtilityBone b2 in shadowBones)
			Destroy(b2);
	}

	void FixedUpdate(){
		shadowRoot.GetComponent<Rigidbody>().MovePosition(transform.position);
		shadowRoot.GetComponent<Rigidbody>().MoveRotation(transform.rotation);

		foreach(KeyValuePair<Transform,Transform> t in shadowTable){
			t.Value.localPosition = t.Key.localPosition;
			t.Value.localRotation = t.Key.localRotation;
		}
	}
}
