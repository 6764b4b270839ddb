/*
 * Runs a timed chain on start: it fetches the friend list when online and logged in, reads
 * requests 2 seconds later, and after 2 more seconds opens the friends request window only if any
 * requests exist.
 */
using UnityEngine;

[System.Serializable]
public class FacebookLoader : MonoBehaviour {
    public virtual void Start () {
        if(Application.internetReachability!=NetworkReachability.NotReachable && FacebookManager.sharedInstance.fbIsLogged)
            FacebookManager.sharedInstance.getFriendList();
        CoroutineUtil.runWithDelay(this, 2f, "readRequest");
    }

    public virtual void readRequest() {
        FacebookManager.sharedInstance.readRequest();
        CoroutineUtil.runWithDelay(this, 2f, "showRequestWindow");
    }
    
    public virtual void showRequestWindow() {
        if(FacebookManager.sharedInstance.getRequestList().Count>0)
            LoadingPrefabsUtil.createGameObjectFromPrefab("Core/prefabs/UI/FriendsRequestWindow","FriendsRequestWindow");
    }
}
