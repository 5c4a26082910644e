/*
 * Drives outline shader properties on the sprite through a MaterialPropertyBlock, leaving the
 * shared material untouched: the outline is on while enabled and off when disabled, and the color
 * is pushed every frame, in edit mode as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteOutline : MonoBehaviour {
	SpriteRenderer spriteRenderer;
	public Color color = Color.white;
	
	void OnEnable() {
		spriteRenderer = GetComponent<SpriteRenderer>();
		UpdateOutline(true);
	}
	
	void OnDisable () {
		UpdateOutline(false);
	}
	
	void Update () {
		UpdateOutline(true);
	}
	
	void UpdateOutline(bool outline) {
		MaterialPropertyBlock mpb = new MaterialPropertyBlock();
		spriteRenderer.GetPropertyBlock(mpb);
	mpb.SetFloat("_Outline", outline  ? 1f : 0);
		mpb.SetColor("_OutlineColor", color);
		spriteRenderer.SetPropertyBlock(mpb);
	}
}
