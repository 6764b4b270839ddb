/*
 * Counts held items per GameObject. Picking an item up adds one to its count. Using it removes
 * one, and dropping to zero removes the key. Each use attempt fires an FSM event on this object
 * saying whether the item was held.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Backpack : MonoBehaviour
{
    Dictionary<GameObject, uint> mItemMap;

    public Backpack()
    {
        mItemMap = new Dictionary<GameObject, uint>();
    }

    public virtual void pickUpItem(GameObject item)
    {
        if (mItemMap.ContainsKey(item))
            mItemMap[item] = mItemMap[item] + 1;
        else
            mItemMap.Add(item, 1);
    }

    /// <summary>
    /// A held item with count 2 drops to 1, and one with count 1 is removed. A null, destroyed or
    /// unheld item changes nothing and fires "ItemOrTriggerTrapEnter" instead of "ItemUsed".
    /// </summary>
    public virtual void useItem(GameObject item)
    {
        string eventMessage = null;
        if (item && mItemMap.ContainsKey(item))
        {
            // Clears the item's isUsed flag when it is consumed.
            if (item.GetComponent<Item>())
                item.GetComponent<Item>().isUsed = false;

            uint current = mItemMap[item];
            if (current == 1)
                mItemMap.Remove(item);
            else
                mItemMap[item] = current - 1;

            eventMessage = "ItemUsed";
        }
        else
        {
            eventMessage = "ItemOrTriggerTrapEnter";
        }
        FSMUtil.fireEvent(gameObject, eventMessage);
    }

    public virtual bool hasItem(GameObject item)
    {
        return item && mItemMap.ContainsKey(item);
    }

    /// <summary>
    /// Returns the live dictionary, so changes made by callers affect this backpack.
    /// </summary>
    public virtual Dictionary<GameObject, uint> getItemMap()
    {
        return mItemMap;
    }

    public static Dictionary<GameObject, uint> getItemsListOfGameObject(GameObject instance)
    {
        return instance.GetComponent<Backpack>().getItemMap();
    }
};
