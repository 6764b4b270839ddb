/*
 * Tile factory for loot tiles. initialize stores the tile object. proccessState adds that tile's
 * Loot.realItem to a player state.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemFactory : BasicFactory
{
    GameObject mCurrentObject;

    public override ITileFactory create()
    {
        return new ItemFactory();
    }

    public override void initialize(GameObject trap)
    {
        mCurrentObject = trap;
    }

    public override PlayerState proccessState(PlayerState state, GameObject sender, bool isUpdate)
    {
        // When updating, it changes the given state in place. Otherwise it works on a clone and
        // leaves the caller's state untouched.
        PlayerState result = isUpdate ? state : state.clone();
        Loot loot = mCurrentObject.GetComponent<Loot>();
        result.addState(loot.realItem);

        return result;
    }
};
