using System;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// Icons that fly across the screen: goods to the barn and silo button, coins and experience to
/// their counters, seeds and feed to the building that takes them, a stored decoration to the
/// store button. Each icon is a sprite made under uiAnimationParent (in the UI's space) and moved
/// by a tween; the tween's end removes the icon and calls back. Start points on the map are
/// turned into UI points through the two cameras unless they are already in the UI (fromUI).
/// </summary>
public class UIAnimation : MonoBehaviour
{
    public static UIAnimation get { get { return Singleton<UIAnimation>.Instance; } }

    /// <summary>
    /// The barn and silo button of the display, where goods fly to.
    /// </summary>
    public GameObject mInventoryIconParent;

    /// <summary>
    /// Flying icons are made under this object.
    /// </summary>
    public GameObject uiAnimationParent;

    public float moveTime = 0.8f;
    public int iconSize = 90;

    /// <summary>
    /// At most this many icons fly for one reward; a reward of 2 shows 2 icons, of 50 shows 5.
    /// </summary>
    public int iconsMax = 5;

    /// <summary>
    /// Goods collected on the map (or bought in a window when fromUI) fly to targetPosition, one
    /// icon for each unit up to iconsMax, 0.1 s apart; returnMethod runs when the last arrives.
    /// </summary>
    public void MoveInventoryItem(string spriteName, Vector3 startPosition, Vector3 targetPosition, Action returnMethod, int count = 1, bool fromUI = false)
    {
        Icons_Move(spriteName, ToUI(startPosition, fromUI), targetPosition, count, 0f, EaseType.EaseInQuad, returnMethod);
    }

    /// <summary>
    /// As MoveInventoryItem, but the icons first pop up out of the box for 0.4 s.
    /// </summary>
    public void MoveInventoryItemFromMysteryBox(string spriteName, Vector3 startPosition, Vector3 targetPosition, Action returnMethod, int count, bool fromUI)
    {
        Vector3 start = ToUI(startPosition, fromUI);
        int icons = Mathf.Clamp(count, 1, iconsMax);
        for (int i = 0; i < icons; i++)
        {
            GameObject icon = Icon_Create(spriteName, start);
            icon.transform.localScale = Vector3.zero;
            HOTween.To(icon.transform, 0.4f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
            Icon_Move(icon, targetPosition, 0.4f + i * 0.1f, EaseType.EaseInQuad, i == icons - 1 ? returnMethod : null);
        }
    }

    /// <summary>
    /// A decoration put back into the store, or won, flies to the store button and shrinks.
    /// </summary>
    public void MoveDecorItem(string spriteName, Vector3 startPosition, Vector3 targetPosition, Action returnMethod, int count, bool fromUI)
    {
        Vector3 start = ToUI(startPosition, fromUI);
        int icons = Mathf.Clamp(count, 1, iconsMax);
        for (int i = 0; i < icons; i++)
        {
            GameObject icon = Icon_Create(spriteName, start);
            HOTween.To(icon.transform, moveTime, new TweenParms().Prop("localScale", new Vector3(0.5f, 0.5f, 1f)).Delay(i * 0.1f));
            Icon_Move(icon, targetPosition, i * 0.1f, EaseType.EaseInQuad, i == icons - 1 ? returnMethod : null);
        }
    }

    /// <summary>
    /// A gift found while harvesting flies from the map point to target in time seconds, and the
    /// target bounces when it arrives.
    /// </summary>
    public void MoveGiftToPoint(string spriteName, Vector3 startPosition, GameObject target, float time, EaseType easeType)
    {
        GameObject icon = Icon_Create(spriteName, ToUI(startPosition, false));
        HOTween.To(icon.transform, time, new TweenParms()
            .Prop("position", target.transform.position)
            .Ease(easeType)
            .OnComplete(() =>
            {
                Destroy(icon);
                Icon_Bounce(target);
            }));
    }

    /// <summary>
    /// The good given to a building (seed, feed, tool) flies from the touch to the building and
    /// shrinks into it.
    /// </summary>
    public void MoveItemToObject(string inventoryID, Transform target)
    {
        InventoryData inventoryData = InventoryHandler.get.data.GetInventoryDataByID(inventoryID);
        if (inventoryData == null || inventoryData.InventoryType == null || inventoryData.InventoryType.Count == 0 || target == null)
        {
            return;
        }

        Vector3 start = CameraHandler.get.uiCamera.ScreenToWorldPoint((Vector3)CameraHandler.get.currentTouch.pos);
        start.z = 0f;

        GameObject icon = Icon_Create(inventoryData.InventoryType[0].objectName, start);
        HOTween.To(icon.transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(0.3f, 0.3f, 1f)));
        Icon_Move(icon, ToUI(target.position, false), 0f, EaseType.EaseInQuad, null);
    }

    /// <summary>
    /// Coins or experience fly to their counter; returnMethod(count) adds them when the last icon
    /// arrives (e.g. LevelDataManager.AddExperience, ResourceDataManager.AddGold).
    /// </summary>
    public void MoveResourceItem(string spriteName, Vector3 startPosition, Vector3 targetPosition, Action<int> returnMethod, int count, bool fromUI)
    {
        Icons_Move(spriteName, ToUI(startPosition, fromUI), targetPosition, count, 0f, EaseType.EaseInQuad,
            delegate
            {
                if (returnMethod != null)
                {
                    returnMethod(count);
                }
            });
    }

    /// <summary>
    /// A price paid: a coin with the amount beside it drifts from startPosition to targetPosition
    /// (both in the UI) and disappears.
    /// </summary>
    public void Move_SpriteAndLabel(string spriteName, Vector3 startPosition, Vector3 targetPosition, EaseType easeType, int value)
    {
        GameObject icon = Icon_Create(spriteName, startPosition);

        GameObject labelObject = new GameObject("ui_animation_label");
        labelObject.transform.parent = icon.transform;
        labelObject.transform.localPosition = new Vector3(iconSize, 0f, 0f);
        labelObject.transform.localScale = Vector3.one;
        labelObject.layer = icon.layer;
        labelObject.AddComponent<UILabel>().text = value.ToString();

        HOTween.To(icon.transform, 1f, new TweenParms()
            .Prop("position", targetPosition)
            .Ease(easeType)
            .OnComplete(() => Destroy(icon)));
    }

    /// <summary>
    /// The silo icon of the barn and silo button bounces (crops have arrived).
    /// </summary>
    public void mInventoryIconSiloScale()
    {
        Icon_Bounce(mInventoryIconParent.transform.FindChild("ui_inventory_icon_silo").gameObject);
    }

    /// <summary>
    /// The barn icon of the barn and silo button bounces (goods have arrived).
    /// </summary>
    public void mInventoryIconBarnScale()
    {
        Icon_Bounce(mInventoryIconParent.transform.FindChild("ui_inventory_icon_barn").gameObject);
    }

    private void Icons_Move(string spriteName, Vector3 start, Vector3 targetPosition, int count, float delay, EaseType easeType, Action returnMethod)
    {
        int icons = Mathf.Clamp(count, 1, iconsMax);
        for (int i = 0; i < icons; i++)
        {
            // The icons start a little apart (in the UI's pixels), so several can be told apart.
            GameObject icon = Icon_Create(spriteName, start);
            icon.transform.localPosition += new Vector3((i % 3 - 1) * iconSize * 0.3f, (i / 3) * iconSize * 0.3f, 0f);
            Icon_Move(icon, targetPosition, delay + i * 0.1f, easeType, i == icons - 1 ? returnMethod : null);
        }
    }

    private void Icon_Move(GameObject icon, Vector3 targetPosition, float delay, EaseType easeType, Action returnMethod)
    {
        HOTween.To(icon.transform, moveTime, new TweenParms()
            .Prop("position", targetPosition)
            .Delay(delay)
            .Ease(easeType)
            .OnComplete(() =>
            {
                Destroy(icon);
                if (returnMethod != null)
                {
                    returnMethod();
                }
            }));
    }

    private GameObject Icon_Create(string spriteName, Vector3 position)
    {
        GameObject icon = new GameObject("ui_animation_icon_" + spriteName);
        icon.transform.parent = uiAnimationParent.transform;
        icon.transform.localScale = Vector3.one;
        icon.transform.position = position;
        icon.layer = uiAnimationParent.layer;

        UI2DSprite sprite = icon.AddComponent<UI2DSprite>();
        sprite.sprite2D = ObjectPoolHandler.get.GetSprite(spriteName);
        sprite.depth = 1000;
        SpriteSize.SetMiddle(sprite, iconSize);
        return icon;
    }

    private void Icon_Bounce(GameObject target)
    {
        foreach (Tweener tween in HOTween.GetTweenersByTarget(target.transform, false))
        {
            tween.Kill();
        }
        target.transform.localScale = Vector3.one;
        HOTween.To(target.transform, 0.3f, new TweenParms()
            .Prop("localScale", new Vector3(1.25f, 1.25f, 1f))
            .Loops(2, LoopType.Yoyo));
    }

    /// <summary>
    /// A point on the map (seen by the main camera) becomes the UI point over it.
    /// </summary>
    private Vector3 ToUI(Vector3 position, bool fromUI)
    {
        if (fromUI)
        {
            return position;
        }

        Vector3 screenPosition = CameraHandler.get.mainCamera.WorldToScreenPoint(position);
        Vector3 uiPosition = CameraHandler.get.uiCamera.ScreenToWorldPoint(screenPosition);
        uiPosition.z = uiAnimationParent.transform.position.z;
        return uiPosition;
    }
}
