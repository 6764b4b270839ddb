/*
 * Holds the game's Facebook session and its cached friends and requests in one lazily created
 * instance. Logging in stores the result under "UserLogged" as 1 or 0; on success it rebuilds the
 * friend list and merges incoming requests, and logging out empties both lists. Posting and
 * sending requests are skipped unless the last login succeeded. Requests other than idol gifts
 * stay listed until deleteFinishedRequest removes them at the service and locally.
 */
using System.Collections.Generic;
using UnityEngine;
using Services;

// A Facebook friend as the windows show it.
public class FacebookFriend
{
	public string ID { get; set; }
	public string Name { get; set; }
	public Texture Image { get; set; }
	public bool IsSelected { get; set; }
}

// A request a friend sent to the player.
public class FacebookRequest
{
	public string ID;
	public string fromID;
	public bool isSelected;
	public bool toDelete;
}

// Facebook for the game: login (remembered in PlayerPrefs "UserLogged"), friends, requests and feed posts.
// An idol a friend sends (request data "TAKE_IDOL") goes to IdolsManager when the requests are read.
public class FacebookManager
{
	public const string TAKE_IDOL = "TAKE_IDOL";

	static FacebookManager msSharedInstance;

	List<FacebookFriend> mFriendList = new List<FacebookFriend>();
	List<FacebookRequest> mRequestList = new List<FacebookRequest>();

	public static FacebookManager sharedInstance
	{
		get {
			if (msSharedInstance == null)
				msSharedInstance = new FacebookManager();
			return msSharedInstance;
		}
	}

	public virtual bool fbIsInit { get; set; }

	public virtual bool fbIsLogged { get; set; }

	// without login, a session the game remembers is restored quietly
	public virtual void fbInit(bool isLogin = true)
	{
		Facebook.Init();
		fbIsInit = true;
		// fbIsLogged is kept only in memory and is not read back from "UserLogged" here, so
		// fbInit(false) logs in only if the property was set beforehand.
		if (isLogin || fbIsLogged)
			fbLogin();
	}

	public virtual void fbLogin()
	{
		fbIsLogged = Facebook.Login();
		PlayerPrefs.SetInt("UserLogged", fbIsLogged ? 1 : 0);
		PlayerPrefs.Save();
		if (fbIsLogged) {
			rescanFriends();
			readRequest();
		}
	}

	public virtual void fbLogout()
	{
		Facebook.Logout();
		fbIsLogged = false;
		PlayerPrefs.SetInt("UserLogged", 0);
		PlayerPrefs.Save();
		mFriendList.Clear();
		mRequestList.Clear();
	}

	public virtual void fbLoginWithPost(string message)
	{
		fbLoginWithPicture(message, string.Empty);
	}

	public virtual void fbLoginWithPicture(string message, string pictureURL)
	{
		if (!fbIsInit)
			fbInit(false);
		// The post comes after the login, and postToFeed drops it when that login failed.
		fbLogin();
		postToFeed(message, pictureURL);
	}

	public virtual void postToFeed(string message, string pictureURL)
	{
		if (fbIsLogged)
			Facebook.PostToFeed(message, pictureURL);
	}

	public virtual List<FacebookFriend> getFriendList()
	{
		// An empty list triggers a rescan, so a player with no friends rescans on every call.
		if (mFriendList.Count == 0 && fbIsLogged)
			rescanFriends();
		return mFriendList;
	}

	public virtual FacebookFriend getFriendFromID(string id)
	{
		return getFriendList().Find(friend => friend.ID == id);
	}

	public virtual void rescanFriends()
	{
		mFriendList.Clear();
		foreach (FacebookUser user in Facebook.GetFriends()) {
			// Each friend gets a blank 50×50 texture named after their ID; no picture is loaded
			// into it here.
			Texture2D picture = new Texture2D(50, 50);
			picture.name = "Facebook/" + user.Id;
			mFriendList.Add(new FacebookFriend { ID = user.Id, Name = user.Name, Image = picture });
		}
	}

	public virtual void readRequest()
	{
		foreach (FacebookAppRequest request in Facebook.GetRequests()) {
			// Each idol gift credits one idol to its sender and is deleted at once, so it never
			// reaches the list. Other requests are added once per ID, so reading again adds no
			// duplicates.
			if (request.Data == TAKE_IDOL) {
				IdolsManager.sharedInstance.addFBIdol(1, request.FromId);
				Facebook.DeleteRequest(request.Id);
			}
			else if (mRequestList.Find(r => r.ID == request.Id) == null)
				mRequestList.Add(new FacebookRequest { ID = request.Id, fromID = request.FromId });
		}
	}

	public virtual List<FacebookRequest> getRequestList()
	{
		return mRequestList;
	}

	public virtual void sendRequest(string message, List<string> friendIDs, string data)
	{
		if (fbIsLogged && friendIDs.Count > 0)
			Facebook.SendRequest(message, friendIDs, data);
	}

	public virtual void deleteFinishedRequest(List<string> requestIDs)
	{
		foreach (string id in requestIDs) {
			Facebook.DeleteRequest(id);
			mRequestList.RemoveAll(request => request.ID == id);
		}
	}
}
