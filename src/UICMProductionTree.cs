/*
 * Runs the context panel for a production-tree building. UI_DoVisible_ByType stores the building
 * in buildingType, clears old item tiles and closes other UIs through UIHanlder. It then shows the
 * panel, moves the camera to the building's cell and spawns one draggable tile for each matching
 * inventory. Each tile carries a UICMDADProductionTree wired to its inventory, the building and
 * the tile's count label. Nearly every method reads the shared buildingType field, so UI_DoVisible
 * before any building is set only flips the visible flag. The size properties scale unscaled
 * extents by the UI root's x scale.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UICMProductionTree : MonoBehaviour, IUIProvider
{
    public GameObject panel;

    public bool uiResizableByScreenSize;

    public GameObject uiCMDragParent;
    public GameObject uiCMInventoriesParent;
    public GameObject inventoriesObjects;
    public GameObject uiCMDragItemPrefab;

    /// <summary>
    /// Set only through UI_DoVisible_ByType. NonSerialized keeps Unity from saving it with the
    /// scene, so it is null until the panel is first opened for a building.
    /// </summary>
    [System.NonSerialized] public BuildingTypeProductionTree buildingType;

    public GameObject helperObject;

    public bool uiOnUpdatedPosition;

    public float uiContextMenuAdditionalSizeXRight;
    public float uiContextMenuAdditionalSizeXLeft;
    public float uiContextMenuAdditionalSizeYUp;
    public float uiContextMenuAdditionalSizeYDown;

    public int uiCMHeight = 865;
    public int uiCMWidth = 1153;

    /// <summary>
    /// Singleton accessor used by other UIs to reach this panel.
    /// </summary>
    public static UICMProductionTree get
    {
        get
        {
            return Singleton<UICMProductionTree>.Instance;
        }
    }

    public bool inited { get; set; }

    public bool visible { get; set; }

    public bool resizable
    {
        get
        {
            return uiResizableByScreenSize;
        }
        set
        {
            uiResizableByScreenSize = value;
        }
    }

    public string name
    {
        get
        {
            return transform.name;
        }
        set
        {
            transform.name = value;
        }
    }

    /// <summary>
    /// Registers with UIHanlder once; the inited flag makes repeated calls from the show paths
    /// harmless.
    /// </summary>
    public void UI_DoInit()
    {
        if (!inited)
        {
            UIHanlder.get.UI_Add(this);
            inited = true;
        }
    }

    public void UI_DoVisible()
    {
        UI_DoInit();

        if (!visible)
        {
            // With no building set, nothing is built, yet the panel still counts as visible below.
            if (buildingType != null)
            {
                UI_DoClear();
                UIHanlder.get.UI_Close_BesidesThis(this);
                UI_DoVisible_Animation();
                UI_Items_Create();
                UIHanlder.get.UI_DoVisibled(this);
            }
            visible = true;
        }
    }

    public void UI_DoHide()
    {
        if (visible)
        {
            UI_DoHide_Animation();
            visible = false;
            UIHanlder.get.UI_Hided(this);
        }
    }

    /// <summary>
    /// Unscaled extents; the UiContextMenuSize properties multiply them by the UI root scale.
    /// </summary>
    private float uiContextMenuSizeUpDefault = 550f;
    private float uiContextMenuSizeDownDefault = 150f;
    private float uiContextMenuSizeLeftDefault = 450f;
    private float uiContextMenuSizeRightDefault = 250f;

    /// <summary>
    /// Rebuilds an open panel: hiding destroys the tiles and showing recreates them from the
    /// current buildingType. This path does not call UI_Helper.
    /// </summary>
    public void UI_DoUpdate()
    {
        if (!visible) return;
        UI_DoHide();
        UI_DoVisible();
    }

    public void UI_DoResizeByScreenSize()
    {
    }

    /// <summary>
    /// If the panel is already open, it hides and calls itself again. Hiding sets visible to false,
    /// so the second call takes the first branch and recursion stops after one level.
    /// </summary>
    public void UI_DoVisible_ByType(BuildingTypeProductionTree _buildingType)
    {
        buildingType = _buildingType;
        UI_DoInit();

        if (!visible)
        {
            if (buildingType != null)
            {
                UI_DoClear();
                UIHanlder.get.UI_Close_BesidesThis(this);
                UI_DoVisible_Animation();
                UI_Items_Create();
                UI_Helper();
            }
            visible = true;
        }
        else
        {
            UI_DoHide();
            UI_DoVisible_ByType(_buildingType);
        }
    }

    public void UI_DoVisible_Animation()
    {
        panel.SetActive(true);
        UI_SetPosition();
    }

    /// <summary>
    /// Tiles are destroyed on hide, so an open panel never keeps tiles from a previous building.
    /// </summary>
    public void UI_DoHide_Animation()
    {
        panel.SetActive(false);
        UI_DoClear();
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so iterating the parent's children while
    /// destroying them does not skip any.
    /// </summary>
    public void UI_DoClear()
    {
        foreach (Transform uiCMInventory in uiCMInventoriesParent.transform)
        {
            Destroy(uiCMInventory.gameObject);
        }
    }

    /// <summary>
    /// Only buildings with exactly six slots show the helper. The farm name is set first and stays,
    /// with no need-help marker or avatar, when the helper is not among helperFriendsItems.
    /// </summary>
    public void UI_Helper()
    {
        // Any other slot count hides the helper block entirely.
        if (buildingType.data.SlotsCount == 6)
        {
            helperObject.SetActive(true);

            UILabel uiHelperLabel = GOM.FindInChild<UILabel>(helperObject, GameObjectHandler.get.uiFriendsItemUserNameLabelObjectName);
            uiHelperLabel.text = buildingType.data.FarmName;
            // The block is reused: the last helper's need-help marker and avatar go first.
            helperObject.transform.FindChild("ui_friends_need_help").gameObject.SetActive(false);
            GOM.FindInChild<UITexture>(helperObject, GameObjectHandler.get.uiFriendsItemAvatarSpriteObjectName).mainTexture = null;

            // The need-help marker is shown only for a helper found in the friends list, and it
            // follows that friend's needHelp flag.
            if (UIFriends.get.data.helperFriendsItems.ContainsKey(buildingType.data.HelperID))
            {
                UIFriendsType friendsListItem = UIFriends.get.data.helperFriendsItems[buildingType.data.HelperID];

                GameObject uiNeedHelp = helperObject.transform.FindChild("ui_friends_need_help").gameObject;
                uiNeedHelp.SetActive(friendsListItem.UserType.needHelp);

                // Name and avatar are copied from the friend's list entry only when logged in to
                // Facebook and the building has a FacebookID. Otherwise the farm name and empty
                // avatar set above remain.
                if (BGFacebook.Instance.isLoggedIn() && !string.IsNullOrEmpty(buildingType.data.FacebookID))
                {
                    uiHelperLabel.text = friendsListItem.uiItemName.text;

                    UITexture tx = GOM.FindInChild<UITexture>(friendsListItem.uiItemObject, GameObjectHandler.get.uiFriendsItemAvatarSpriteObjectName);
                    UITexture helper_tx = GOM.FindInChild<UITexture>(helperObject, GameObjectHandler.get.uiFriendsItemAvatarSpriteObjectName);
                    helper_tx.mainTexture = tx.mainTexture;
                }
            }
        }
        else
        {
            helperObject.SetActive(false);
        }
    }

    /// <summary>
    /// Picks which required inventories get tiles. A ready building shows gather-type inventories
    /// except IDs 7132 and 7131. A non-ready four-slot building shows destroyer-type inventories
    /// plus ID 7132 of any type. Every other non-ready building, including five-slot ones, shows
    /// destroyer types only.
    /// </summary>
    public void UI_Items_Create()
    {
        InventoryData[] inventories = null;
        if (buildingType.buildingState == TypesData.STATE_READY)
        {
            inventories = InventoryHandler.get.data.GetInventoriesByIDs(buildingType.data.RequireID.ToArray()).Where(b => b.Type == TypesData.TYPE_INVENTORY_GATHER && b.ID != "7132" && b.ID != "7131").ToArray();
        }
        else if (buildingType.data.SlotsCount == 4)
        {
            inventories = InventoryHandler.get.data.GetInventoriesByIDs(buildingType.data.RequireID.ToArray()).Where(b => b.Type == TypesData.TYPE_INVENTORY_DESTROYER || b.ID == "7132").ToArray();
        }
        else if (buildingType.data.SlotsCount == 5)
        {
            inventories = InventoryHandler.get.data.GetInventoriesByIDs(buildingType.data.RequireID.ToArray()).Where(b => b.Type == TypesData.TYPE_INVENTORY_DESTROYER).ToArray();
        }
        else
        {
            inventories = InventoryHandler.get.data.GetInventoriesByIDs(buildingType.data.RequireID.ToArray()).Where(b => b.Type == TypesData.TYPE_INVENTORY_DESTROYER).ToArray();
        }

        // Index and total are passed so each tile can compute its slot position.
        for (int i = 0; i < inventories.Length; i++)
        {
            StartCoroutine(UI_Item_Create(inventories[i], inventories.Length, i));
        }
    }

    /// <summary>
    /// A coroutine runs synchronously up to its first yield, so all of this setup finishes before
    /// StartCoroutine returns.
    /// </summary>
    IEnumerator UI_Item_Create(InventoryData inventoryData, int inventoriesCount, int inventoryIteration)
    {
        GameObject uiItem = GOM.InstantiateObjectLocal(uiCMDragItemPrefab, uiCMInventoriesParent, Vector3.zero, Vector3.one, "ITEM_[" + inventoryData.ID + "]");
        uiItem.transform.localPosition = GetInventoryLocalPosition(inventoryIteration, inventoriesCount);

        // The world position is read after local placement and handed to the drag component as the
        // tile's home position.
        Vector3 targetPosition = uiItem.transform.position;

        UI2DSprite uiItemSprite = GOM.FindInChild<UI2DSprite>(uiItem, "item_sprite");
        // The icon comes from the first entry of InventoryType only.
        uiItemSprite.sprite2D = ObjectPoolHandler.get.GetSprite(inventoryData.InventoryType[0].objectName);
        uiItemSprite.material = GOM.MaterialBySpriteName(uiItemSprite.sprite2D, false, false);
        SpriteSize.SetMiddle(uiItemSprite, 140);

        UILabel countLabel = GOM.FindInChild<UILabel>(uiItem, "item_count");
        countLabel.text = inventoryData.Count.ToString();
        // Gather-type items hide their count; other types show it.
        if (inventoryData.Type == TypesData.TYPE_INVENTORY_GATHER)
        {
            countLabel.gameObject.SetActive(false);
        }
        else
        {
            countLabel.gameObject.SetActive(true);
        }

        UICMDADProductionTree dad = uiItem.transform.GetOrAddComponent<UICMDADProductionTree>();
        dad.inventoryData = inventoryData;
        dad.UI_DoInit();
        dad.buildingType = buildingType;
        dad.inventoryData = inventoryData;
        dad.uiItemCountLabel = countLabel;
        dad.sourcePosition = targetPosition;
        dad.inventoryCountObject = countLabel.transform;
        dad.targetBuilding = buildingType;
        // The collider gives the tile a 140 by 140 hit area, matching the 140 passed to
        // SpriteSize.SetMiddle.
        BoxCollider bc = uiItem.transform.GetOrAddComponent<BoxCollider>();
        bc.size = new Vector3(140, 140, 3);
        countLabel.text = inventoryData.Count.ToString();

        yield return null;
    }

    /// <summary>
    /// A helper already in the friends list is opened through its helperFriendsData entry matched
    /// by login. Otherwise a temporary UserType named after the farm is built and opened instead.
    /// The panel hides in both cases.
    /// </summary>
    public void GoToHelper()
    {
        if (UIFriends.get.data.helperFriendsItems.ContainsKey(buildingType.data.HelperID))
        {
            UIFriends.get.PressedOnItem(UIFriends.get.data.helperFriendsData.Find(b => b.m_Login == buildingType.data.HelperID), false);
        }
        else
        {
            UserType userType = new UserType(buildingType.data.HelperID, string.Empty, false, TypesData.FRIEND_TYPE_HELPER, string.Empty, 0);
            userType.name = buildingType.data.FarmName;
            UIFriends.get.PressedOnItem(userType, false);
        }
        UI_DoHide();
    }

    /// <summary>
    /// The index is made 1-based first. A lone item sits at (38, 2). With two or more items, index
    /// 0 goes to (-48, -28) and index 1 to (83, 51). Index 2 or higher returns the zero vector, so
    /// a third tile lands at the origin.
    /// </summary>
    private Vector3 GetInventoryLocalPosition(int iteration, int itemsCount)
    {
        Vector3 position = new Vector3();
        iteration += 1;
        if (itemsCount <= 1)
        {
            if (iteration == 1)
            {
                position = new Vector3(38f, 2f);
            }
        }
        else
        {
            if (iteration == 1)
            {
                position = new Vector3(-48f, -28f);
            }
            else if (iteration == 2)
            {
                position = new Vector3(83f, 51f);
            }
        }
        return position;
    }

    public void UI_SetPosition()
    {
        StartCoroutine(UI_Position());
    }

    /// <summary>
    /// The panel is reset to the origin before the camera is moved to the building's cell, with the
    /// panel passed along to CameraRepositionToPoint.
    /// </summary>
    IEnumerator UI_Position()
    {
        panel.transform.localPosition = Vector3.zero;
        CameraHandler.get.moveToObject = true;
        CameraHandler.get.CameraRepositionToPoint(CellHandler.get.CellVectorToWorldPosition(buildingType.GetCellPosition), panel);
        yield return null;
    }

    /// <summary>
    /// Drops z from the UI root's world position.
    /// </summary>
    private Vector2 UiRootOffset
    {
        get
        {
            float x = GetUIRootPosition.x;
            float y = GetUIRootPosition.y;

            return new Vector2(x, y);
        }
    }

    public Vector3 GetUIRootPosition
    {
        get
        {
            return GameObjectHandler.get.uiRoot.transform.position;
        }
    }

    public float GetUIRootScale
    {
        get
        {
            return GameObjectHandler.get.uiRoot.transform.localScale.x;
        }
    }

    public Vector3 UiRootScale(Vector3 value)
    {
        return value * GetUIRootScale;
    }

    float UiRootScale(float value)
    {
        return value * GetUIRootScale;
    }

    /// <summary>
    /// Inverse of UiRootScale with an extra camera factor. 750 / orthographicSize is float
    /// division. Example: root scale 0.002 and size 375 give 750/375 = 2, so a value of 1 becomes 1
    /// / 0.002 / 2 = 250.
    /// </summary>
    Vector3 UiRootScaleDevite(Vector3 value)
    {
        return value / GetUIRootScale / (750 / CameraHandler.get.mainCamera.orthographicSize);
    }

    float UiRootScaleDevite(float value)
    {
        return value / GetUIRootScale / (750 / CameraHandler.get.mainCamera.orthographicSize);
    }

    /// <summary>
    /// The default and the additional amount are both scaled by the root. Example: root scale 0.002
    /// and additional 100 give 550*0.002 + 100*0.002 = 1.1 + 0.2 = 1.3.
    /// </summary>
    public float UiContextMenuSizeUp
    {
        get
        {
            return UiRootScale(uiContextMenuSizeUpDefault) + UiContextMenuAdditionalSizeYUp;
        }
    }

    public float UiContextMenuSizeDown
    {
        get
        {
            return UiRootScale(uiContextMenuSizeDownDefault) + UiContextMenuAdditionalSizeYDown;
        }
    }

    public float UiContextMenuSizeLeft
    {
        get
        {
            return UiRootScale(uiContextMenuSizeLeftDefault) + UiContextMenuAdditionalSizeXLeft;
        }
    }

    public float UiContextMenuSizeRight
    {
        get
        {
            return UiRootScale(uiContextMenuSizeRightDefault) + UiContextMenuAdditionalSizeXRight;
        }
    }

    /// <summary>
    /// The getter returns the stored value times the root scale, but the setter stores the raw
    /// value. Reading back after a set therefore gives value * scale, not the value written.
    /// </summary>
    public float UiContextMenuAdditionalSizeXLeft
    {
        get
        {
            return UiRootScale(uiContextMenuAdditionalSizeXLeft);
        }
        set
        {
            uiContextMenuAdditionalSizeXLeft = value;
        }
    }

    public float UiContextMenuAdditionalSizeXRight
    {
        get
        {
            return UiRootScale(uiContextMenuAdditionalSizeXRight);
        }
        set
        {
            uiContextMenuAdditionalSizeXRight = value;
        }
    }

    public float UiContextMenuAdditionalSizeYUp
    {
        get
        {
            return UiRootScale(uiContextMenuAdditionalSizeYUp);
        }
        set
        {
            uiContextMenuAdditionalSizeYUp = value;
        }
    }

    public float UiContextMenuAdditionalSizeYDown
    {
        get
        {
            return UiRootScale(uiContextMenuAdditionalSizeYDown);
        }
        set
        {
            uiContextMenuAdditionalSizeYDown = value;
        }
    }
}
