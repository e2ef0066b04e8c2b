/*
 * Lists the fighting styles; StyleColorChanger maps each to a material index.
 */
using System;

[Serializable]
public enum FightingStyle{
	eNone,
	eShotty,
	eLaser}
