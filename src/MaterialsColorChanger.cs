/*
 * Gives each listed renderer's own material instance the same given color.
 */
using UnityEngine;

[System.Serializable]
public class MaterialsColorChanger : MonoBehaviour
{
	public Renderer[] changedRenderers;
	
	public virtual void ChangeColors(Color aColor)
	{
		foreach (Renderer aRenderer in changedRenderers)
			aRenderer.material.color = aColor;
	}
}
