/*
 * Serializable record; only beta (10000) and i (-1) start nonzero.
 */
using System;
using UnityEngine;

[Serializable]
public class SrchElement {
	public int alpha;
	public int beta = 10000;
	public int depth;
	public int i = -1;
	public bool check;
	public bool fdid;
}
