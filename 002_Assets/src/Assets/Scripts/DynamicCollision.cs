using UnityEngine;



[System.Serializable]
public class DynamicCollision : MonoBehaviour {
	
	private Tile mPreviousTile;
	private bool mNeedLock = true;
	
	
	public void Start () {
		mPreviousTile = TileUtil.tileFromPosition(this.gameObject.transform.position);
		mPreviousTile.locked = true;
	}


	public void Update () {
		
		Tile temp = !GetComponent<Player>() ? TileUtil.tileFromPosition(this.gameObject.transform.position) : GetComponent<Player>().currentTile;
				
		mPreviousTile.locked = false;
		if (mNeedLock)
			temp.locked = true;
		mPreviousTile = temp;
		
	}


	public virtual void onEnterStateEnterExit () {
		mNeedLock = false;
	}
	

}
