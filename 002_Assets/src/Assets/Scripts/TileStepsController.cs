/*
 * Builds and updates a trail of step markers over the tiles of a path. appendTileForObject places
 * a blank marker on the new tile. recalculateStepList then re-picks the prefab for the first, last
 * and middle markers from their neighbouring path tiles, using stepTypeForSelectedTile. setupTile
 * replaces a marker only when its name differs from the wanted type, and puts the new one at the
 * same list index, so marker i stays on path tile i.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class TileStepsController : MonoBehaviour 
{
    private byte mStepsType;
    private List<GameObject> mStepsLayers;
    private readonly Vector3 MARKER_OFFSET;
    
    public TileStepsController()
	{
		mStepsLayers = new List<GameObject>();
		MARKER_OFFSET = new Vector3(0.0f, 0.29f, 0.0f);
	}
	
	/// <summary>
	/// The new marker starts as the TYPE_EMPTY prefab from the messageName folder and is appended,
	/// so its final type is set by recalculateStepList.
	/// </summary>
	public virtual void appendTileForObject(GameObject tile , GameObject character , 
	List<GameObject> markerList , 
	List<Tile> path ,
	String messageName,
	bool isTotem)
	{
		string prefabPath = "Core/prefabs/Steps/" + messageName + "/" + StepsType.TYPE_EMPTY;
		
		GameObject marker = (GameObject) Instantiate(Resources.Load(prefabPath));
		
		marker.transform.position = tile.transform.position + MARKER_OFFSET;
		// Only appended markers get this rotation and scale; replacements made in setupTile keep
		// whatever the prefab gives them.
		marker.transform.rotation = new Quaternion(1.0f , 0.0f , 0.0f , 180.0f);
		marker.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
		((marker.GetComponent(typeof(TileAnimationController)) as TileAnimationController)).finishAlpha = 1.0f;
		
		markerList.Add(marker);
		
		recalculateStepList(markerList , path , messageName , isTotem);
	}
	
	/// <summary>
	/// With one marker nothing is recalculated, so that marker stays blank. Markers are matched to
	/// path positions, so markerList[count - 1] must exist. Example with three markers: index 0
	/// looks at path[0] and path[1], index 2 at path[1] and path[2], and index 1 at all three.
	/// </summary>
	private void recalculateStepList(List<GameObject> markerList , List<Tile> stepList , String messageName , bool isTotem)
	{
		if(markerList.Count > 1)
		{
			int count = stepList.Count;
		
			setupTile(markerList , stepList , null , stepList[0] , stepList[1] , 0 , messageName , false , false);
			// Only the last marker is animated, and only it can use the TOTEM prefab.
			setupTile(markerList , stepList , stepList[count - 2] , stepList[count - 1] , null , count - 1 , messageName , true , isTotem);
			if(markerList.Count > 2)
			{
				for(int i = 1; i < markerList.Count - 1; i++)
					setupTile(markerList , stepList , stepList[i - 1] , stepList[i] , stepList[i + 1] , i , messageName , false , false);
			}
		}
	}
	
	private void setupTile(List<GameObject> markerList , 
		List<Tile> stepList , 
		Tile previous , 
		Tile selected , 
		Tile next , 
		int indexToDelete , 
		String messageName , 
		bool animated ,
		bool isTotem)	
	{
		StepsType type = stepTypeForSelectedTile(previous , selected , next);
		string prefabPath = "Core/prefabs/Steps/" + messageName + "/" + ((!isTotem)? type.ToString() : "TOTEM");
	
		// Instantiated copies are named after the prefab plus "(Clone)". A match means the marker
		// already shows this type, so it is kept instead of being destroyed and reloaded.
		string name = type + "(Clone)";
		
		if(name != markerList[indexToDelete].name)
		{
			GameObject marker = (GameObject) Instantiate(Resources.Load(prefabPath));
			marker.transform.position = selected.gameObject.transform.position + MARKER_OFFSET;
			
			if(animated)
			{
                Color color = marker.renderer.material.color;
                color.a = 0.0f;
                marker.renderer.material.color = color;
			}
			
			(marker.GetComponent(typeof(TileAnimationController)) as TileAnimationController).finishAlpha = 1.0f;
			(marker.GetComponent(typeof(TileAnimationController)) as TileAnimationController).animated = animated;
			// Replacing at the same index keeps the markers in path order.
			Destroy(markerList[indexToDelete]);
			markerList.RemoveAt(indexToDelete);
			markerList.Insert(indexToDelete , marker);
		}
	}
	
	/// <summary>
	/// Names a step by the side it enters and the side it leaves. A null previous marks the first
	/// tile and a null next marks the last; when no case matches, the result stays TYPE_EMPTY.
	/// </summary>
	private StepsType stepTypeForSelectedTile(Tile previous , Tile selected , Tile next)
	{
		StepsType type = StepsType.TYPE_EMPTY;
		
		if(!previous)
		{
			if(selected.locationX < next.locationX)
				type = StepsType.TYPE_CENTER_RIGHT;
			else if(selected.locationX > next.locationX)
				type = StepsType.TYPE_CENTER_LEFT;
			else if(selected.locationY > next.locationY)
				type = StepsType.TYPE_CENTER_BOTTOM;
			else if(selected.locationY < next.locationY)
				type = StepsType.TYPE_CENTER_TOP;
		}else if(!next)
		{
			// Example: previous (3,1) and selected (2,1) give TYPE_RIGHT_CENTER.
			if(selected.locationX < previous.locationX)
				type = StepsType.TYPE_RIGHT_CENTER;
			else if(selected.locationX > previous.locationX)
				type = StepsType.TYPE_LEFT_CENTER;
			else if(selected.locationY > previous.locationY)
				type = StepsType.TYPE_BOTTOM_CENTER;
			else if(selected.locationY < previous.locationY)
				type = StepsType.TYPE_TOP_CENTER;
		}else
		{
			// Straight runs are tested first, and any corner match below overwrites them. Example:
			// (0,0), (1,0), (2,0) stays TYPE_LEFT_RIGHT, while (0,0), (1,0), (1,1) becomes
			// TYPE_LEFT_TOP.
			if(previous.locationX < selected.locationX && selected.locationX < next.locationX)
				type = StepsType.TYPE_LEFT_RIGHT;
			else if(previous.locationX > selected.locationX && selected.locationX > next.locationX)
				type = StepsType.TYPE_RIGHT_LEFT;
			else if(previous.locationY < selected.locationY && selected.locationY < next.locationY)
				type = StepsType.TYPE_BOTTOM_TOP;
			else if(previous.locationY > selected.locationY && selected.locationY > next.locationY)
				type = StepsType.TYPE_TOP_BOTTOM;
				
			if(previous.locationX < selected.locationX && selected.locationY < next.locationY)
				type = StepsType.TYPE_LEFT_TOP;
			else if(previous.locationX < selected.locationX && selected.locationY > next.locationY)
				type = StepsType.TYPE_LEFT_BOTTOM;
			else if(previous.locationY < selected.locationY && selected.locationX > next.locationX)
				type = StepsType.TYPE_BOTTOM_LEFT;
			else if(previous.locationY > selected.locationY && selected.locationX > next.locationX)
				type = StepsType.TYPE_TOP_LEFT;
			else if(previous.locationX > selected.locationX && selected.locationY < next.locationY)
				type = StepsType.TYPE_RIGHT_TOP;
			else if(previous.locationY > selected.locationY && selected.locationX < next.locationX)
				type = StepsType.TYPE_TOP_RIGHT;
			else if(previous.locationX > selected.locationX && selected.locationY > next.locationY)
				type = StepsType.TYPE_RIGHT_BOTTOM;
			else if(previous.locationY < selected.locationY && selected.locationX < next.locationX)
				type = StepsType.TYPE_BOTTOM_RIGHT;
		}
		
		return type;
	}
}
