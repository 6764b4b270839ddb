/*
 * Returns the tile array assigned to the public nodes field, unchanged.
 */
using System;
using UnityEngine;

[Serializable]
public class FixedNodeList : MonoBehaviour, BaseNodeList {
	public Tile[] nodes;
	
	public FixedNodeList() {
	}

	public virtual Tile[] getNodeList() {
		return nodes;
	}
}
