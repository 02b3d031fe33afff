/*
 * Copies RenderQueue into this renderer's material render queue once, at Start.
 */
using UnityEngine;

public class ParticleNGUI : MonoBehaviour {

	public int RenderQueue;

	void Start () {
		renderer.material.renderQueue = RenderQueue;
	}
}
