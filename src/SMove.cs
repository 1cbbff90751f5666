/*
 * Serializable record of four integers, all zero after the empty constructor.
 */
using System;
using UnityEngine;

[Serializable]
public class SMove {
	public int From;
	public int To;
	public int Morph;
	public int Score;
	
	public SMove() {}
}
