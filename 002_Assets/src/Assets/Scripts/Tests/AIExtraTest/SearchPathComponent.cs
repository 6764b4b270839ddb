/*
 * Finds a path between tiles with an A* search over the four orthogonal neighbours, ordering the
 * open list by F = G + H, with H taken from TileUtil.distanceBetween. Every call clears and reuses
 * the same open, closed and result lists, so the next search on this component overwrites the
 * returned list. The forced variant keeps only the impassable check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SearchPathComponent : MonoBehaviour {
	private Tile mStartTile;
	private Tile mFinishTile;
	private Tile mLastSearchTile;
	private List<Node> mCloseList;
	private List<Node> mOpenList;
	private List<Node> mPathList;
	private bool mPathFinded;
	private bool mIsForce;
	private Node mCurrentNode;
	
	public SearchPathComponent() {
		mCloseList = new List<Node>();
		mOpenList = new List<Node>();
		mPathList = new List<Node>();
	}
	
	public virtual List<Node> StartForceSearch(Tile startTile, Tile finishTile) {
		mIsForce = true;
		return StartSearch(startTile, finishTile, true);
	}
	
	public virtual List<Node> StartSearch(Tile startTile, Tile finishTile) {
		return StartSearch(startTile, finishTile, false);
	}
	
	public virtual List<Node> StartSearch(Tile startTile, Tile finishTile, bool isForce) {
		mIsForce = isForce;
		cleanVariables();
		mStartTile = startTile;
		mFinishTile = finishTile;
		mLastSearchTile = mFinishTile;
		mPathFinded = false;
		doSearching();
		// Empty when no path exists or when start equals finish.
		return mPathList;
	}
	
	bool doSearching() {
		mCurrentNode = createNodeForTile(null, mStartTile);
		mOpenList.Add(mCurrentNode);
		while(!(mPathFinded)){
			// The open list is exhausted, so the finish is unreachable and mPathList stays empty.
			if(mOpenList.Count == 0) return false;
			sortOpenList();
			mCurrentNode = mOpenList[0];
			swapNode(mCurrentNode);
			appendSuccessors(mCurrentNode);
			// The finish test comes after expansion. When start equals finish, the first node
			// matches, has no parent and yields an empty path.
			if(checkForFinish(mCurrentNode)) {
				formPath(mCurrentNode);
				mPathFinded = true;
			}
		}
		return mPathFinded;
	}
	
	void formPath(Node selectedNode) {
		// Walks parents from the finish node and skips the parentless start. A three-step route
		// yields three nodes, finish first.
		for(Node node = mCurrentNode; node != null; node = node.Parent) {
			if(node.Parent != null) mPathList.Add(node);
		}
	}
	
	void sortOpenList() {
		mOpenList.Sort(delegate(Node a, Node b) {
			int rawA = a.F;
			int rawB = b.F;
			// Sorts by ascending F. List.Sort is not stable, so nodes with equal F may come in any
			// order.
			return rawA < rawB? -1 : (rawA != rawB? 1 : 0);
		});
	}
	
	void appendSuccessors(Node selectedNode) {
		Tile tile = selectedNode.SelectedTile;
		uint locationX = tile.locationX;
		uint locationY = tile.locationY;
		if(locationX > 0) {
			Tile leftTile = TileMap.getSingleton().getTileAt(locationX - 1, locationY);
			checkTile(leftTile, selectedNode);
		}
		if(locationY > 0) {
			Tile topTile = TileMap.getSingleton().getTileAt(locationX, locationY - 1);
			checkTile(topTile, selectedNode);
		}
		// Neighbour x stays within 0..8 and y within 0..5.
		if(locationX < 8) {
			Tile rightTile = TileMap.getSingleton().getTileAt(locationX + 1, locationY);
			checkTile(rightTile, selectedNode);
		}
		if(locationY < 5) {
			Tile bottomTile = TileMap.getSingleton().getTileAt(locationX, locationY + 1);
			checkTile(bottomTile, selectedNode);
		}
	}
	
	/// <summary>
	/// Closed tiles are skipped. The normal search also rejects tiles that are totem-locked or not
	/// accessible from the parent tile.
	/// </summary>
	void checkTile(Tile selectedTile, Node parentNode) {
		if(!mIsForce) {
			if(selectedTile && !selectedTile.impassable && !selectedTile.totemLocked && parentNode.SelectedTile.isAccessibleTile(selectedTile) && !checkNodeForTile(selectedTile)) updateOpenList(createNodeForTile(parentNode, selectedTile));
		} else {
			if(selectedTile && !selectedTile.impassable && !checkNodeForTile(selectedTile)) updateOpenList(createNodeForTile(parentNode, selectedTile));
		}
	}
	
	void updateOpenList(Node node) {
		Node existingNode = mOpenList.Find(delegate(Node other) {
			return other.SelectedTile == node.SelectedTile;
		});
		if(existingNode != null) {
			// A cheaper route to an open tile replaces its scores and its parent.
			if(existingNode.G > node.G) existingNode.copyParameters(node);
		} else mOpenList.Add(node);
	}
	
	bool checkNodeForTile(Tile selectedTile) {
		bool hasTile = false;
		int count = mCloseList.Count;
		for(int i = 0; i < count; i++) {
			Node node = mCloseList[i];
			if(node.SelectedTile == selectedTile) {
				hasTile = true;
				break;
			}
		}
		return hasTile;
	}
	
	void swapNode(Node selectedNode) {
		mOpenList.Remove(selectedNode);
		mCloseList.Add(selectedNode);
	}
	
	bool checkForFinish(Node selectedNode) {
		Tile tile = selectedNode.SelectedTile;
		return tile.locationX == mFinishTile.locationX && tile.locationY == mFinishTile.locationY;
	}
	
	Node createNodeForTile(Node parentNode, Tile selectedTile) {
		Node newNode = new Node();
		newNode.SelectedTile = selectedTile;
		newNode.Parent = parentNode;
		// The start node gets G = 1, so G counts the tiles on the route including the start.
		if(parentNode != null) newNode.G = (parentNode.G + 1); else newNode.G = 1;
		newNode.H = (int)TileUtil.distanceBetween(selectedTile, mFinishTile);
		newNode.F = newNode.G + newNode.H;
		return newNode;
	}
	
	void cleanVariables() {
		mStartTile = null;
		mFinishTile = null;
		mCloseList.Clear();
		mOpenList.Clear();
		mPathList.Clear();
	}
	
	public virtual void Main() {
	}
}
