/*
 * Scrolls the material's main texture each frame: x at a constant speed, y swinging back and forth
 * on a slow sine and wrapped with % 1.
 */
using UnityEngine;

public class TextureOffset : MonoBehaviour {
	
	[SerializeField]
	private Vector2 textureOffsetSpeed;
	
	
	// Update is called once per frame
	void Update () {
		renderer.material.mainTextureOffset += new Vector2 (textureOffsetSpeed.x, textureOffsetSpeed.y * (Mathf.Sin(Time.time * 0.2f) * 0.5f) ) * Time.deltaTime;
		renderer.material.mainTextureOffset = new Vector2(renderer.material.mainTextureOffset.x, renderer.material.mainTextureOffset.y % 1);
	}
}
