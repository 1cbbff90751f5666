/*
 * Serializable record of eight integers; only Hash starts nonzero, at -1.
 */
using System;
using UnityEngine;

[Serializable]
public class HMove {
	public int From;
	public int To;
	public int Morph;
	public int Capture;
	public int Castle;
	public int EP;
	public int Fifty;
	public int Hash;
	
	public HMove() {
		Hash = -1;
	}
}
