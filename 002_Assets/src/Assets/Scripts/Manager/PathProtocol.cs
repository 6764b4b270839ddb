using System;
using UnityEngine;

[Serializable]
[RequireComponent (typeof(PathManager))]
public class PathProtocol : MonoBehaviour 
{
	protected PathManager mPathManager;

    // Use this for initialization
    public virtual void Start () 
	{
		mPathManager = GetComponent(typeof(PathManager)) as PathManager;
	}
}
