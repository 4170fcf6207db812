/*
 * On start, sets the render queue of the renderer's shared material, then sets per-material queues
 * by index.
 */
using UnityEngine;

[AddComponentMenu ("Effects/SetRenderQueue")]
[RequireComponent (typeof(Renderer))]
public class SetRenderQueue : MonoBehaviour {
	public int     queue = 1;
	public int[]   queues;

	protected void Start () {
		// A null queues array also skips applying the single queue value.
		if (!GetComponent<Renderer>() || !GetComponent<Renderer>().sharedMaterial || queues == null)
			return;

		GetComponent<Renderer>().sharedMaterial.renderQueue = queue;
		// Stops at the shorter array; three queues over two materials sets two.
		for( int i=0; i<queues.Length && i < GetComponent<Renderer>().sharedMaterials.Length; i++ ) GetComponent<Renderer>().sharedMaterials[i].renderQueue = queues[i];
	}
}
