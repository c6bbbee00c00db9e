/*
 * Inspector-editable pairing of an invader type with its splatter sprites.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemySplatterConfig
{
	public GlobalDeclarations.InvaderType EnemyType;
	public Sprite[] Splatters;
	
}
