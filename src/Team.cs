/*
 * Lists the teams; a projectile only damages Damageable targets on another team.
 */
using System;

[Serializable]
public enum Team{
	eNone,
	ePlayer,
	eMonster}
