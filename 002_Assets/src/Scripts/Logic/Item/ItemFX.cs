/*
 * Plays pick-up feedback. startEffects turns on an effect object whose parent moves toward a fixed
 * world point for three seconds. Meanwhile OnGUI draws the item texture at this object's screen
 * position. Once the drawn rect goes above a small top margin or below the screen, the item is
 * added to the UI list. It is also sent as pickUpItem to the GameController's object, once per
 * ItemFX.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemFX : MonoBehaviour
{
    public GameObject fxEffects;

    bool mIsStarted;
    Rect mTextureRect;
    Item mItem;
    GameObject mRealItem;
    float mFinishFXY;
    Rect mLastSuccessRect;
    bool mIsPickedUp;

    public ItemFX()
    {
        // Base-resolution rect scaled by ScreenController. startEffects later replaces its size.
        mTextureRect = ScreenController.convertRect(new Rect(300, 300, 154, 135));
    }

    public virtual void startEffects(Item item, GameObject target, GameObject realItem, GameObject collision)
    {
        mItem = item;
        mRealItem = realItem;
        // The icon is drawn at half its pixel size, converted for the current screen.
        mTextureRect.width = ScreenController.convertWidth(mItem.itemTexture.width / 2f);
        mTextureRect.height = ScreenController.convertHeight(mItem.itemTexture.height / 2f);

        //item's fx model turn on
        fxEffects.SetActive(true);

        mIsStarted = true;
        mFinishFXY = ScreenController.convertHeight(30);
        // Stops movement and drawing after 3 seconds through hideEffect.
        CoroutineUtil.runWithDelay(this, 3.0f, "hideEffect");
    }

    public virtual void Update()
    {
        if (mIsStarted)
            fxEffects.transform.parent.transform.position = Vector3.MoveTowards(fxEffects.transform.parent.transform.position,
          new Vector3(9, 0, 30), Time.deltaTime * 35);
    }

    public virtual void hideEffect()
    {
        mIsStarted = false;
        fxEffects.SetActive(false);
    }

    public virtual void OnGUI()
    {
        Vector3 targetWorldPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
        // WorldToScreenPoint measures y from the bottom, but GUI measures it from the top.
        targetWorldPoint.y = Screen.height - targetWorldPoint.y;

        mTextureRect.x = targetWorldPoint.x - mTextureRect.width / 2;
        mTextureRect.y = targetWorldPoint.y - mTextureRect.height / 2;

        GUI.depth = 0;

        if (mIsStarted)
        {
            // The item counts as collected when the rect's top is above the scaled 30-pixel margin
            // or has dropped below the screen bottom.
            if ((mTextureRect.y < mFinishFXY) || !((mTextureRect.y <= Screen.height)))
            {
                // Guards the UI update and pickUpItem message so they happen once, even though
                // OnGUI runs many times per frame.
                if (!mIsPickedUp)
                {
                    mIsPickedUp = true;
                    GameModeUI.sharedInstance().updateItemList(mItem);
                    GameController.sharedInstance().gameObject.SendMessage("pickUpItem", mRealItem, SendMessageOptions.DontRequireReceiver);
                }
                mLastSuccessRect = mTextureRect;
                GUI.DrawTexture(mTextureRect, mItem.itemTexture);
            }
            else
                GUI.DrawTexture(mLastSuccessRect, mItem.itemTexture);
        }
    }
};
