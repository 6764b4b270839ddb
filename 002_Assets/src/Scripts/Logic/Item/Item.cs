/*
 * Inspector data for a collectible: its icon texture, color and flags. By default it is personal,
 * has no color and is active.
 */
using System;
using UnityEngine;

[Serializable]
public class Item : MonoBehaviour
{
    public Texture2D itemTexture;

    public bool isPersonal;

    public ItemColor itemColor;

    public bool isActive;

    public bool isUsed;

    public Item()
    {
        isPersonal = true;
        itemColor = ItemColor.NONE_COLOR;
        isActive = true;
    }

};
