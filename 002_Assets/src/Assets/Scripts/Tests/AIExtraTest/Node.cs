/*
 * Holds one search entry: a tile, its parent link and the costs F = G + H, where G counts steps
 * along the route.
 */
using System;
using UnityEngine;

[Serializable]
public class Node  {
	public int F;
	public int G;
	public int H;
	public Node Parent;
	public Tile SelectedTile;
	
	public Node() {
	}
	
	public virtual void updateParent(Node newParent) {
		Parent = newParent;
		G = (newParent.G + 1);
	}
	
	public virtual void copyParameters(Node fromNode) {
		F = fromNode.F;
		G = fromNode.G;
		H = fromNode.H;
		Parent = fromNode.Parent;
		SelectedTile = fromNode.SelectedTile;
	}
}
