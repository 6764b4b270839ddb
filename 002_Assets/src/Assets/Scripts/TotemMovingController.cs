/*
 * A MonoBehaviour whose constructor, Start, Update and Main all have empty bodies.
 */
using UnityEngine;
using System;

[Serializable]
public class TotemMovingController : MonoBehaviour 
{
	public TotemMovingController()
	{
	}
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void Main()
	{
	}
}
