/*
 * Abstract contract for a behaviour that steers along a list of Tiles. Subclasses supply screen
 * raycasting, build and trim the path from either end, and react to the search, idle, run, death
 * and stop state hooks. Only isPaused has a body here.
 */
using System.Collections.Generic;
using UnityEngine;

// База PathManager: поведение, которое не берёт ввод, пока время стоит (пауза, облачка истории).
[System.Serializable]
public abstract class PausableBehavior : MonoBehaviour
{
    public virtual bool isPaused
    {
        // Only an exact zero counts: a slowed timeScale such as 0.1 still counts as running.
        get { return Time.timeScale == 0f; }
    }

    public abstract void Update();
    public abstract bool beginPath();
    public abstract RaycastUtil raycast { get; }
    public abstract List<Tile> path { get; }

    public abstract void onEnterStateSearchPath();
    public abstract void onLeaveStateSearchPath();
    public abstract void onEnterStateIdle();
    public abstract void onLeaveStateIdle();
    public abstract void onEnterStateRun();
    public abstract void onEnterStateDeath();
    public abstract void onEnterStateStop();

    public abstract void clearPath();
    public abstract void clearPath(Tile newTile);
    public abstract void pushBack(Tile tile);
    public abstract void pushBack(Tile tile, bool isSilence);
    public abstract void pushFront(Tile tile);
    public abstract Tile popFront();
    public abstract void popBack();
    public abstract void popBack(bool isSilence);
    public abstract void playRandomSound();
}
