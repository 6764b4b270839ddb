/*
 * Shows one lighting tile prefab as a child of this object and keeps a stack of the resource paths
 * asked for, so deleting the newest path falls back to the one before it.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LoaderLightingTile : MonoBehaviour {
	
	private GameObject mLightingTile;
	private string mExistingPath;
	private List<string> mLightingStack;
	
	public LoaderLightingTile(): base(){
		mLightingStack = new List<string>();
	}

	/// <summary>
	/// Only a path different from the one shown is pushed, and the old tile is destroyed before the
	/// new one is built.
	/// </summary>
	public virtual void loadLightingTileForObject(string path) {
			if(mExistingPath != path){
			mLightingStack.Add(path);
				
			if(mLightingTile) Destroy(mLightingTile);
				
			setupTile(path);
				
			mExistingPath = path;
		}
	}
	
	/// <summary>
	/// Pops the newest path and rebuilds the tile for the path below it: stack A,B becomes A, and A
	/// is shown. When no paths remain, the current path is cleared.
	/// </summary>
	public virtual void deleteObjectLightingTile() {
		if(mLightingStack.Count > 0){
			mLightingStack.RemoveAt(mLightingStack.Count-1);
			  		
				if(mLightingStack.Count > 0){
					mExistingPath = mLightingStack[mLightingStack.Count-1];
					
			        Destroy(mLightingTile);
					setupTile(mLightingStack[mLightingStack.Count-1]);
			}else{
				mExistingPath = string.Empty;
				
				Destroy(mLightingTile);
			}
		} else {
			Destroy(mLightingTile);
			mExistingPath = string.Empty;
		}
	}
	
	private void setupTile(string path){
		mLightingTile = (GameObject)Instantiate(Resources.Load(path));
		mLightingTile.transform.parent = gameObject.transform;
		
		mLightingTile.transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
		mLightingTile.transform.localPosition = new Vector3(0f,0f,-0.1758652f);
		mLightingTile.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
	}
	
	public virtual string currentLighting {
		get { return mExistingPath; }
	}
}
