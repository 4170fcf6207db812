/*
 * Scrolls one material's texture offset every frame at uvAnimationRate units per second.
 */
using UnityEngine;

public class uvScroll : MonoBehaviour 
{
	public int materialIndex = 0;
	public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );
	public string textureName = "_MainTex";
	
	Vector2 uvOffset = Vector2.zero;

	void LateUpdate() 
	{
		// The offset advances even while the renderer is disabled.
		uvOffset += (uvAnimationRate * Time.deltaTime);
		if (renderer.enabled )
		{
			renderer.materials[ materialIndex ].SetTextureOffset( textureName, uvOffset );
		}
	}
}
