/*
 * Tracks an object's fighting style and shows it by swapping a renderer's material. The color of
 * that material is stored for StyleColor. Hits set the first style, then flip between the shotty
 * and laser styles. On death, the current style goes to the player's game logic.
 */
using System;
using UnityEngine;

[Serializable]
public class StyleColorChanger : MonoBehaviour {
	public GameObject colorChangingObject;

	/// <summary>
	/// Needs one entry per index: eNone 0, eShotty 1, eLaser 2.
	/// </summary>
	public Material[] styleColorMaterials;

	public FightingStyle defaultStyle;

	private FightingStyle style;

	private Color styleColor;

	public StyleColorChanger() {
		defaultStyle = FightingStyle.eNone;
		style = FightingStyle.eNone;
	}

	public virtual void Start() {
		SetStyle(defaultStyle);
	}

	/// <summary>
	/// Once styled, the incoming style is ignored and the style flips. An unstyled object hit with
	/// eNone stays unstyled.
	/// </summary>
	public virtual void HitByStyle(FightingStyle aStyle) {
		if (style == FightingStyle.eNone) {
			SetStyle(aStyle);
		} else {
			if (style == FightingStyle.eShotty) {
				SetStyle(FightingStyle.eLaser);
			} else {
				if (style == FightingStyle.eLaser) {
					SetStyle(FightingStyle.eShotty);
				} else {
					Debug.Log("WARNING: unhandled fighting style: " + aStyle);
				}
			}
		}
	}

	private void SetStyle(FightingStyle aStyle) {
		int matInt = IndexForFightingStyle(aStyle);
		colorChangingObject.renderer.material = styleColorMaterials[matInt];
		styleColor = styleColorMaterials[matInt].color;
		style = aStyle;
	}

	public virtual Color StyleColor() {
		return styleColor;
	}

	/// <summary>
	/// The coroutine runs on the player logic, so it keeps going after this object is gone.
	/// </summary>
	public virtual void OnDeath() {
		PlayerGameLogic theLogic = GameManager.Singleton().PlayerLogic();
		theLogic.StartCoroutine(theLogic.StyleColorChangerDied(style));
	}

	private int IndexForFightingStyle(FightingStyle aStyle) {
		int index = 0;
		if (aStyle == FightingStyle.eNone) {
			index = 0;
		} else {
			if (aStyle == FightingStyle.eShotty) {
				index = 1;
			} else {
				if (aStyle == FightingStyle.eLaser) {
					index = 2;
				} else {
					// An unknown style falls back to index 0.
					Debug.Log("WARNING: unhandled fighting style: " + aStyle);
				}
			}
		}
		return index;
	}

	public virtual void Main() {
	}
}
