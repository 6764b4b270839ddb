/*
 * Kept across scene loads. Each frame it passes the frame delta to IdolsManager and calls
 * NotificationManager's Update, giving both a per-frame tick.
 */
using System;
using UnityEngine;

[Serializable]
public class IdolsManagerUpdater : MonoBehaviour
{
    public virtual void Start()
    {
        UnityEngine.Object.DontDestroyOnLoad(gameObject);
    }

    public virtual void Update()
    {
        IdolsManager.sharedInstance.update(Time.deltaTime);
        NotificationManager.sharedInstance.Update();
    }

};
