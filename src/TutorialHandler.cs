/*
 * Drives a step-by-step in-game tutorial. It picks the next eligible step from tutorialsData,
 * shows that step's UI, blink highlights, guide arrow and camera move, then waits for game events
 * that complete it. Gameplay code reports actions through the Check_ and Update_ methods. These
 * forward to Tutorial_Update, which compares each event with the active step's EventGame and
 * counts progress until EventCounter reaches EventCount. Tutorial_Stop undoes the highlights,
 * marks the step Disabled, saves local storage, clears currentTutorialData and calls
 * Check_Tutorial, so steps chain one after another. Some steps finish inside Tutorial_Start when
 * the map already satisfies them, and CountReadyChicken must run beforehand for steps that read
 * chickenReadyCount or dockBuilt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Unity component reached through the static `get` accessor. The fields below describe at most one
/// active step at a time.
/// </summary>
public class TutorialHandler : MonoBehaviour
{
    /// <summary>
    /// Only used by Initialization, which calls its Do_Load.
    /// </summary>
    public TutorialInit tutorialInit;
    public TutorialDataManager tutorialDataManager;
    /// <summary>
    /// Set to 0–3 by CountReadyChicken. Tutorial_Start lowers it by one each time a step with
    /// TargetID[1] "7061" completes at start, so each such step consumes one ready chicken.
    /// </summary>
    public int chickenReadyCount;

    /// <summary>
    /// Full list of steps. The Disabled flags on these entries decide which step GetTutorial
    /// returns next; Tutorial_Start, Tutorial_Stop and both Skip methods set them.
    /// </summary>
    public List<TutorialData> tutorialsData;
    /// <summary>
    /// The active step, or null when none is running. Every Check_ and Update_ method returns early
    /// on null, and Check_Tutorial_Coroutine only starts a step while this is null.
    /// </summary>
    public TutorialData currentTutorialData;

    /// <summary>
    /// Gate that Check_Tutorial_Coroutine polls once per frame before starting a step; while it is
    /// false, the chosen step waits.
    /// </summary>
    public bool canStart = true;
    /// <summary>
    /// Written by Tutorial_Stop: true when the step just stopped used the speech UI, false
    /// otherwise.
    /// </summary>
    public bool isPrevSpeech;
    /// <summary>
    /// CountReadyChicken sets this to true once the "TurtleBoat" building is ready, and nothing
    /// here sets it back. While true, a BUILDING_CONSTRUCTED_COMPLETE step stops as soon as
    /// Tutorial_Start runs it.
    /// </summary>
    private bool dockBuilt;

    /// <summary>
    /// Shared instance from Singleton&lt;TutorialHandler&gt;; callers use TutorialHandler.get
    /// instead of holding a reference.
    /// </summary>
    public static TutorialHandler get
    {
        get
        {
            return Singleton<TutorialHandler>.Instance;
        }
    }

    /// <summary>
    /// Hands loading to tutorialInit.
    /// </summary>
    public void Initialization()
    {
        tutorialInit.Do_Load();
    }

    /// <summary>
    /// Read-only alias of tutorialDataManager.
    /// </summary>
    public TutorialDataManager data
    {
        get { return tutorialDataManager; }
    }

    /// <summary>
    /// Every Check_ method follows one pattern: return when no step is active, otherwise pass a
    /// fixed event constant with ID, UID and amount to Tutorial_Update. Events whose branch in
    /// Tutorial_Update_Coroutine is empty only refresh the arrow.
    /// </summary>
    public void Check_Level_Add()
    {
        if (currentTutorialData == null)
            return;

        Tutorial_Update(TypesData.TUTORIAL_EVENT_LEVEL_ADD, string.Empty, string.Empty, 0);
    }

    public void Check_Expirience_Add()
    {
        if (currentTutorialData == null)
            return;

        Tutorial_Update(TypesData.TUTORIAL_EVENT_EXPIRIENCE_ADD, string.Empty, string.Empty, 0);
    }

    /// <summary>
    /// Resource events pass the resource type in the object ID slot and no UID.
    /// </summary>
    public void Check_Resource_Add(string resourceType, int resourceAmount)
    {
        if (currentTutorialData == null)
            return;

        Tutorial_Update(TypesData.TUTORIAL_EVENT_RESOURCE_ADD, resourceType, string.Empty, resourceAmount);
    }

    public void Check_Resource_Remove(string resourceType, int resourceAmount)
    {
        if (currentTutorialData == null)
            return;

        Tutorial_Update(TypesData.TUTORIAL_EVENT_RESOURCE_REMOVE, resourceType, string.Empty, resourceAmount);
    }

    public void Check_Inventory_Add(string inventoryID, string inventoryUID, int inventoryAmount)
    {
        if (currentTutorialData == null)
            return;

        Tutorial_Update(TypesData.TUTORIAL_EVENT_INVENTORY_ADD, inventoryID, inventoryUID, inventoryAmount);
    }

    public void Check_Inventory_Remove(string inventoryID, string inventoryUID, int inventoryAmount)
    {
        if (currentTutorialData == null)
            return;

        Tutorial_Update(TypesData.TUTORIAL_EVENT_INVENTORY_REMOVE, inventoryID, inventoryUID, inventoryAmount);
    }

    /// <summary>
    /// Only completes an INVENTORY_READY step whose TargetID[1] equals this inventory ID.
    /// </summary>
    public void Check_Inventory_Ready(string inventoryID, string inventoryUID, int inventoryAmount)
    {
        if (currentTutorialData == null)
            return;

        Tutorial_Update(TypesData.TUTORIAL_EVENT_INVENTORY_READY, inventoryID, inventoryUID, inventoryAmount);
    }

    /// <summary>
    /// Placement counts toward the step only when the UID is listed in the step's TargetUID.
    /// </summary>
    public void Check_Building_OnMap_Add(string buildingID, string buildingUID, int buildingAmount)
    {
        if (currentTutorialData == null)
            return;

        Tutorial_Update(TypesData.TUTORIAL_EVENT_BUILDING_ON_MAP_ADD, buildingID, buildingUID, buildingAmount);
    }

    public void Check_Building_OnMap_Remove(string buildingID, string buildingUID, int buildingAmount)
    {
        if (currentTutorialData == null)
            return;

        Tutorial_Update(TypesData.TUTORIAL_EVENT_BUILDING_ON_MAP_REMOVE, buildingID, buildingUID, buildingAmount);
    }

    /// <summary>
    /// Passes only the building ID; the SPEED_UP branch compares it with TargetID[0].
    /// </summary>
    public void Check_Building_OnMap_SpeedUp(string buildingID)
    {
        if (currentTutorialData == null)
            return;

        Tutorial_Update(TypesData.TUTORIAL_EVENT_BUILDING_ON_MAP_SPEED_UP, buildingID, string.Empty, 0);
    }

    /// <summary>
    /// The CONSTRUCTED_COMPLETE branch matches this UID against TargetUID[0].
    /// </summary>
    public void Update_Building_OnMap_ConstructedComplete(string buildingID, string buildingUID)
    {
        if (currentTutorialData == null)
            return;

        Tutorial_Update(TypesData.TUTORIAL_EVENT_BUILDING_CONSTRUCTED_COMPLETE, buildingID, buildingUID, 0);
    }

    /// <summary>
    /// The UID is not forwarded; the CONSTRUCTED_COMPLETE_OPEN branch stops on any event of this
    /// type without checking IDs.
    /// </summary>
    public void Update_Building_OnMap_ConstructedComplete_Open(string buildingID, string buildingUID)
    {
        if (currentTutorialData == null)
            return;

        Tutorial_Update(TypesData.TUTORIAL_EVENT_BUILDING_CONSTRUCTED_COMPLETE_OPEN, buildingID, string.Empty, 0);
    }

    /// <summary>
    /// When the item matches, the amount is added to EventCounter; see the BUILDING_INVENTORY_ADD
    /// branch for the special step "44".
    /// </summary>
    public void Check_Building_Inventory_Add(string inventoryID, string inventoryUID, int inventoryAmount)
    {
        if (currentTutorialData == null)
            return;

        Tutorial_Update(TypesData.TUTORIAL_EVENT_BUILDING_INVENTORY_ADD, inventoryID, inventoryUID, inventoryAmount);
    }

    public void Check_Building_Inventory_Remove(string inventoryID, string inventoryUID, int inventoryAmount)
    {
        if (currentTutorialData == null)
            return;

        Tutorial_Update(TypesData.TUTORIAL_EVENT_BUILDING_INVENTORY_REMOVE, inventoryID, inventoryUID, inventoryAmount);
    }

    public void Check_Character_Move_To_Complete(string characterID, string characterUID)
    {
        if (currentTutorialData == null)
            return;

        // Raises both character events with amount 1. Only the one equal to the active step's
        // EventGame has an effect; the other is ignored.
        Tutorial_Update(TypesData.TUTORIAL_EVENT_GET_CHARACTER, characterID, characterUID, 1);
        Tutorial_Update(TypesData.TUTORIAL_EVENT_GET_CHARACTER_WITH_PARAMETER, characterID, characterUID, 1);
    }

    public void Check_Neighbor_Buy(string neighborID, string neighborUID, string inventoryID, string inventoryUID, int inventoryAmount)
    {
        if (currentTutorialData == null)
            return;

        // Sends the UI-type constant TUTORIAL_UI_NEIGHBOR_BUY as the event. That matches the last
        // branch of Tutorial_Update_Coroutine, which stops the step for any item; only the
        // inventory arguments are forwarded.
        Tutorial_Update(TypesData.TUTORIAL_UI_NEIGHBOR_BUY, inventoryID, inventoryUID, inventoryAmount);
    }

    /// <summary>
    /// StartCoroutine runs the code up to the first yield at once. With canStart true and no delay,
    /// the next step can start inside this call.
    /// </summary>
    public void Check_Tutorial()
    {
        StartCoroutine(Check_Tutorial_Coroutine());
    }

    private IEnumerator Check_Tutorial_Coroutine()
    {
        // The candidate is chosen once, before the waits below, and is not chosen again after
        // them.
        TutorialData tutorialData = GetTutorial();

        if (currentTutorialData == null && tutorialData != null)
        {
            // Waits one frame at a time until canStart becomes true.
            while (!canStart)
                yield return new WaitForEndOfFrame();

            // Character-spawn and fade steps wait an extra 0.4 seconds before starting.
            if (tutorialData.EventGame == TypesData.TUTORIAL_EVENT_GET_CHARACTER || tutorialData.EventGame == TypesData.TUTORIAL_EVENT_GET_CHARACTER_WITH_PARAMETER || tutorialData.UIType == TypesData.TUTORIAL_UI_FADE)
                yield return new WaitForSeconds(0.4f);

            // A send-order step needs UIOrders.newItem to be set. If it is not, a separate
            // coroutine waits for it and starts the step later, and this coroutine ends.
            if(tutorialData.EventGame == TypesData.TUTORIAL_EVENT_SEND_ORDER)
            {
                if(UIOrders.get.newItem)
                {
                    Tutorial_Start(tutorialData);
                }
                else
                {
                    // Runs on its own, so the step is still not current while it waits and
                    // currentTutorialData stays null.
                    StartCoroutine(WaitForNewOrderItem(tutorialData));
                }
            }
            else
            {
                Tutorial_Start(tutorialData);
            }

            yield return null;
        }
    }

    private IEnumerator WaitForNewOrderItem(TutorialData tutorialData)
    {
        // Polls every 0.1 seconds with no timeout; the step starts only after newItem turns true.
        while (!UIOrders.get.newItem)
        {
            yield return new WaitForSeconds(0.1f);
        }

        Tutorial_Start(tutorialData);
    }

    /// <summary>
    /// Recounts chickenReadyCount from zero over the buildings with UIDs Chicken_0, Chicken_1 and
    /// Chicken_2. A missing building, or one that is not a BuildingTypeAnimal, counts as not ready.
    /// Example: two of them on the map with inventoryCompleted gives 2.
    /// </summary>
    public void CountReadyChicken()
    {
        chickenReadyCount = 0;

        // `as` returns null for a building of another type, and the checks below treat that like a
        // missing building.
        BuildingTypeAnimal chicken1 = BuildingHandler.get.data.GetBuildingOnMapByUID("Chicken_0") as BuildingTypeAnimal;
        BuildingTypeAnimal chicken2 = BuildingHandler.get.data.GetBuildingOnMapByUID("Chicken_1") as BuildingTypeAnimal;
        BuildingTypeAnimal chicken3 = BuildingHandler.get.data.GetBuildingOnMapByUID("Chicken_2") as BuildingTypeAnimal;

        if (chicken1 != null && chicken1.inventoryCompleted)
        {
            chickenReadyCount++;
        }

        if (chicken2 != null && chicken2.inventoryCompleted)
        {
            chickenReadyCount++;
        }

        if (chicken3 != null && chicken3.inventoryCompleted)
        {
            chickenReadyCount++;
        }

        // A "TurtleBoat" building must exist on the map, since its data is read without a null
        // check. dockBuilt only ever changes from false to true here.
        if (BuildingHandler.get.data.GetBuildingOnMapByUID("TurtleBoat").data.TimeAction.State == TypesData.STATE_READY)
        {
            dockBuilt = true;
        }
    }

    /// <summary>
    /// Activates a step and runs these passes in order: show its UI type, handle its game event,
    /// add UI blink highlights, handle tap and construction events, then refresh the arrow and move
    /// the camera. Any case that calls Tutorial_Stop returns right away. Tutorial_Stop clears
    /// currentTutorialData and may already have started the next step, so the remaining passes must
    /// not run.
    /// </summary>
    public void Tutorial_Start(TutorialData tutorialData)
    {
        currentTutorialData = tutorialData;
        // The step must be an entry of tutorialsData; otherwise IndexOf returns -1 and the indexer
        // throws. Marking it Disabled now keeps GetTutorial from returning it again while it runs.
        tutorialsData[tutorialsData.IndexOf(tutorialData)].Disabled = true;

        if (!string.IsNullOrEmpty(currentTutorialData.UIType))
        {
            if (currentTutorialData.UIType == TypesData.TUTORIAL_UI_NEIGHBOR_BUY)
            {
                // Neighbor-buy steps open the neighbor window and hide the speech bubble.
                UICharacterNeighbor.get.UI_DoVisible();
                UITutorialSpeech.get.UI_DoHide_();
            }
            else if (currentTutorialData.UIType == TypesData.TUTORIAL_UI_FADE)
            {
                // The fade overlay is skipped while the new-level window is visible, but the step
                // still becomes active.
                if (!UINewLevel.get.visible)
                {
                    UITutorialFade.get.UI_DoVisible_By_Addit_Value(currentTutorialData.UIMessage, currentTutorialData.UITarget);
                }
            }

            else if (currentTutorialData.UIType == TypesData.TUTORIAL_UI_SPEECH)
            {
                // Speech UI: refresh the message text, set the visibility flag, then play both
                // show animations.
                UITutorialSpeech.get.UpdateMessage();
                UITutorialSpeech.get.uiSpeechVisible = true;
                UITutorialSpeech.get.UI_DoVisible_Animation();
                UITutorialSpeech.get.UI_DoVisible_Animation_Speech();
                // Roadside-shop steps also switch the speech panel on. Tutorial_Stop does not hide
                // speech after this event.
                if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_TAP_ROADSIDESHOP)
                {
                    UITutorialSpeech.get.panel.SetActive(true);
                }

            }
            else if (currentTutorialData.UIType == TypesData.TUTORIAL_UI_WINDOW)
            {
                if (!UINewLevel.get.visible)
                {
                    // The window overlay gets the message, target and target value, and is
                    // likewise skipped under the new-level window.
                    UITutorialWindow.get.UI_DoVisible_By_Addit_Value(currentTutorialData.UIMessage, currentTutorialData.UITarget, currentTutorialData.UITargetValue);
                }
            }
            else if (currentTutorialData.UIType == TypesData.TUTORIAL_UI_FARM_NAME)
            {
                UIFarmName.get.UI_DoVisible();
            }
        }

        // GAME EVENT
        if (!string.IsNullOrEmpty(currentTutorialData.EventGame))
        {
            if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_GET_CHARACTER || currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_GET_CHARACTER_WITH_PARAMETER)
            {
                if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_GET_CHARACTER)
                {
                    // Plain GET_CHARACTER spawns by TargetType only. The parameter variant also
                    // passes TargetID[0] and EventCount, and then requests tutorial data over the
                    // network.
                    CharacterNeighborHandler.get.CreateCharacter_Tutorial(currentTutorialData.TargetType);
                }
                else
                {
                    CharacterNeighborHandler.get.CreateCharacter_Tutorial(currentTutorialData.TargetType, currentTutorialData.TargetID[0], currentTutorialData.EventCount);
                    CharacterNeighborHandler.get.Network_GetTutorialData();
                }
            }
            else if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_OUT_CHARACTER)
            {
                // OUT_CHARACTER always ends the step here. The neighbor's state handler runs first
                // only when a current neighbor exists, has data, and its ID equals TargetType.
                if (CharacterNeighborHandler.get.currentCharacterNeighbor != null && CharacterNeighborHandler.get.currentCharacterNeighbor.data != null && CharacterNeighborHandler.get.currentCharacterNeighbor.data.ID == currentTutorialData.TargetType)
                {
                    CharacterNeighborHandler.get.currentCharacterNeighbor.Character_State_Handle();
                    Tutorial_Stop();
                    return;
                }
                else
                {
                    Tutorial_Stop();
                    return;
                }
            }
            else if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_BUILDING_ON_MAP_ADD)
            {
                // Counts target UIDs already on the map so progress starts from the real state.
                // Example: three target UIDs with two already placed sets EventCounter to 2 and
                // the step waits; with all three placed it stops at once. Later, Tutorial_Update
                // compares against EventCount, not TargetUID.Count.
                int counter = 0;

                for (int i = 0; i < currentTutorialData.TargetUID.Count; i++)
                {
                    if (BuildingHandler.get.data.GetBuildingOnMapByUID(currentTutorialData.TargetUID[i]) != null)
                    {
                        counter++;
                    }
                }

                currentTutorialData.EventCounter = counter;

                if (counter == currentTutorialData.TargetUID.Count)
                {
                    Tutorial_Stop();
                    return;
                }
            }
            else if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_BUILDING_CONSTRUCTED_COMPLETE_OPEN)
            {
                // Skips the step when the first target building is already built. That building
                // must exist, since its data is read without a null check.
                if (BuildingHandler.get.data.GetBuildingOnMapByUID(currentTutorialData.TargetUID[0]).data.TimeAction.State == TypesData.STATE_BUILT)
                {
                    Tutorial_Stop();
                    return;
                }
            }
            else if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_BUILDING_INVENTORY_ADD)
            {
                int counter = 0;
                // UIName must not be null for this event, because Equals is called on it.
                if (currentTutorialData.UIName.Equals("UICMField"))
                {
                    // For the field menu the targets are rebuilt. Every field with no current
                    // inventory becomes a target, paired with the original TargetID[0], which is
                    // saved in tempID before the lists are replaced. EventCount becomes the number
                    // of empty fields. Example: two empty fields out of four gives two targets and
                    // EventCount 2; with no empty field both counts are 0 and the step stops
                    // below.
                    int count = 0;
                    BuildingType[] fields = BuildingHandler.get.data.GetFieldsOnMap();
                    string tempID = currentTutorialData.TargetID[0];
                    currentTutorialData.TargetUID = new List<string>();
                    currentTutorialData.TargetID = new List<string>();
                    for (int i = 0; i < fields.Length; i++)
                    {
                        if (fields[i].inventoryCurrent == null)
                        {
                            currentTutorialData.TargetUID.Add(fields[i].data.UID);
                            currentTutorialData.TargetID.Add(tempID);
                            count += 1;
                        }
                    }
                    currentTutorialData.EventCount = count;
                }
                else
                {
                    // Other menus count target buildings that already hold inventory; missing
                    // buildings are skipped and count as not done.
                    for (int i = 0; i < currentTutorialData.TargetUID.Count; i++)
                    {
                        BuildingType building = BuildingHandler.get.data.GetBuildingOnMapByUID(currentTutorialData.TargetUID[i]);
                        if (building != null)
                        {
                            if (building.inventoryCurrent != null)
                            {
                                counter++;
                            }
                        }
                    }
                }
                // In the field-menu case this stays 0, so progress comes only from later
                // BUILDING_INVENTORY_ADD events.
                currentTutorialData.EventCounter = counter;

                // Finishes at once when every target already holds inventory, which includes an
                // empty target list.
                if (counter == currentTutorialData.TargetUID.Count)
                {
                    Tutorial_Stop();
                    return;
                }
            }
            else if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_INVENTORY_READY)
            {
                // TargetID needs at least two entries here. For "7001" the step completes at start
                // if the first target building already has ready inventory. For "7061" it uses up
                // one count from chickenReadyCount, so CountReadyChicken must have run first.
                if (currentTutorialData.TargetID[1].Equals("7001"))
                {
                    BuildingType inventoryBuilding = BuildingHandler.get.data.GetBuildingOnMapByUID(currentTutorialData.TargetUID[0]);
                    if (inventoryBuilding != null)
                    {
                        if (inventoryBuilding.inventoryInReady.Count > 0)
                        {
                            Tutorial_Stop();
                            return;
                        }
                    }
                }
                else if (currentTutorialData.TargetID[1].Equals("7061"))
                {
                    if (chickenReadyCount > 0)
                    {
                        chickenReadyCount--;
                        Tutorial_Stop();
                        return;
                    }
                }
            }
        }

        // UI EVENT
        if (!string.IsNullOrEmpty(currentTutorialData.UIEvent) && !string.IsNullOrEmpty(currentTutorialData.UIName))
        {
            // Blinks are routed by comparing UIName with the transform name of each UI singleton,
            // and the first match in the chain wins. The removals in Tutorial_Stop mirror these
            // branches and must be changed together with them.
            if (currentTutorialData.UIEvent == TypesData.TUTORIAL_UI_EVENT_BLINK)
            {
                if (currentTutorialData.UIName == UIStore.get.transform.name)
                {
                    if (currentTutorialData.TargetID != null && currentTutorialData.TargetID.Count > 0)
                    {
                        UIStore.get.data.UI_AnimationBlinkAdd(currentTutorialData.TargetID[0]);
                    }
                }
                else if (currentTutorialData.UIName == UIInventoryProgressBar.get.transform.name)
                {
                    if (currentTutorialData.TargetID != null && currentTutorialData.TargetID.Count > 0)
                    {
                        // The first target building must exist. The arrow points at its cell with
                        // a fixed screen offset, and the progress bar's speed-up button for
                        // TargetID[0] blinks.
                        TutorialGIArrow.get.GI_DoVisible_By_Addit_Value(BuildingHandler.get.data.GetBuildingOnMapByUID(currentTutorialData.TargetUID[0]).GetCellPosition, new Vector3(-50, 220, 0));
                        UIInventoryProgressBar.get.UI_AnimationBlinkSpeedUpButton_Add(currentTutorialData.TargetID[0]);
                    }
                }
                else if (currentTutorialData.UIName == UICMProductionBuilding.get.transform.name)
                {
                    if (currentTutorialData.TargetID != null && currentTutorialData.TargetID.Count > 0)
                    {
                        // Production menu: ready steps blink the speed-up button, and
                        // inventory-add steps blink the item in TargetID[0].
                        if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_INVENTORY_READY)
                        {
                            UICMProductionBuilding.get.UI_AnimationBlinkSpeedUpButton_Add(currentTutorialData.TargetID[0]);
                        }
                        if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_BUILDING_INVENTORY_ADD)
                        {
                            UICMProductionBuilding.get.UI_AnimationBlinkAdd(currentTutorialData.TargetID[0]);
                        }
                    }
                }
                else if (currentTutorialData.UIName == UICMField.get.transform.name)
                {
                    if (currentTutorialData.TargetID != null && currentTutorialData.TargetID.Count > 0)
                    {
                        if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_BUILDING_INVENTORY_ADD)
                        {
                            UICMField.get.UI_AnimationBlinkAdd(currentTutorialData.TargetID[0]);
                        }
                        if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_BUILDING_INVENTORY_REMOVE)
                        {
                            // Remove steps blink a fixed item ID instead of TargetID[0];
                            // Tutorial_Stop removes the same ID.
                            UICMField.get.UI_AnimationBlinkAdd("7009");
                        }
                    }
                }
                else if (currentTutorialData.UIName == UICMAnimalPaddock.get.transform.name)
                {
                    if (currentTutorialData.TargetID != null && currentTutorialData.TargetID.Count > 0)
                    {
                        if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_BUILDING_INVENTORY_ADD)
                        {
                            UICMAnimalPaddock.get.UI_AnimationBlinkAdd(currentTutorialData.TargetID[0]);
                        }
                        if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_BUILDING_INVENTORY_REMOVE)
                        {
                            UICMAnimalPaddock.get.UI_AnimationBlinkAdd("7026");
                        }
                    }
                }
                else if (currentTutorialData.UIName == UIOrders.get.transform.name)
                {
                    // Orders: blinks the send button and points the arrow at the building with ID
                    // "5004", which must be on the map. No TargetID is needed here.
                    UIOrders.get.UI_AnimationBlinkSendButton_Add();
                    TutorialGIArrow.get.GI_DoVisible_By_Addit_Value(BuildingHandler.get.data.Building_OnMap_Get_By_ID("5004").GetCellPosition, new Vector3(0, 200, 0));
                }
                else if (currentTutorialData.UIName == UIFriends.get.transform.name)
                {
                    // Friends and user map both add and then start the send-button blink, with no
                    // target ID.
                    UIFriends.get.UI_AnimationBlinkSendButton_Add();
                    UIFriends.get.UI_AnimationBlinkSendButton_Start();
                }
                else if (currentTutorialData.UIName == UIUserMap.get.transform.name)
                {
                    UIUserMap.get.UI_AnimationBlinkSendButton_Add();
                    UIUserMap.get.UI_AnimationBlinkSendButton_Start();
                }
            }
        }


        // GAME EVENT
        if (!string.IsNullOrEmpty(currentTutorialData.EventGame))
        {
            // Runs after the blinks and handles tap and construction steps that neither completed
            // nor returned earlier.
            if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_TAP_ROADSIDESHOP)
            {
                // The arrow is shown over the building with ID "5005" and hidden again when
                // UIRoadsideShop.isFriend is false, so it stays only while that flag is true.
                TutorialGIArrow.get.GI_DoVisible_By_Addit_Value(BuildingHandler.get.data.Building_OnMap_Get_By_ID("5005").GetCellPosition, new Vector3(0, 200, 0));

                if (!UIRoadsideShop.get.isFriend)
                {
                    TutorialGIArrow.get.GI_DoHide();
                }
            }

            if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_TAP_ONMAP)
            {
                // Tap-on-map steps point the arrow at the building whose ID is TargetID[0].
                TutorialGIArrow.get.GI_DoVisible_By_Addit_Value(BuildingHandler.get.data.Building_OnMap_Get_By_ID(currentTutorialData.TargetID[0]).GetCellPosition, new Vector3(0, 200, 0));
            }

            if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_BUILDING_CONSTRUCTED_COMPLETE)
            {
                // Uses dockBuilt from CountReadyChicken: when it is already set, the step finishes
                // at once instead of waiting for a construction event.
                if (dockBuilt)
                {
                    Tutorial_Stop();
                    return;
                }
            }
        }

        // Reached only when no case above stopped the step.
        Tutorial_Arrow_Update();

        // With a camera target, all UI is closed, both follow flags are set, and the camera moves
        // to the world position of the first CameraTarget cell.
        if (currentTutorialData.CameraTarget != null && currentTutorialData.CameraTarget.Count > 0)
        {
            UIHanlder.get.CloseAll();
            CameraHandler.get.moveToObject = true;
            CameraHandler.get.moveToArrow = true;

            CameraHandler.get.CameraMove_ByPosition(CellHandler.get.CellVectorToWorldPosition(currentTutorialData.CameraTarget[0]));
        }
    }

    /// <summary>
    /// Ends the active step. It reports the step's ID to the server, removes the blinks added by
    /// Tutorial_Start, sets isPrevSpeech and hides the speech UI, hides the arrow, marks the step
    /// Disabled, saves, clears currentTutorialData and looks for the next step. It expects an
    /// active step: only the server report checks for null.
    /// </summary>
    public void Tutorial_Stop()
    {
        if (currentTutorialData != null)
        {
            // The reply goes to TutorialProgressComplete, which ignores it, so the local progress
            // does not wait for or depend on the server.
            BGClientHandler.get.TutorialProgress(currentTutorialData.ID, TutorialProgressComplete);
        }

        if (!string.IsNullOrEmpty(currentTutorialData.UIEvent) && !string.IsNullOrEmpty(currentTutorialData.UIName))
        {
            if (currentTutorialData.UIEvent == TypesData.TUTORIAL_UI_EVENT_BLINK)
            {
                if (currentTutorialData.UIName == UIStore.get.transform.name)
                {
                    if (currentTutorialData.TargetID != null && currentTutorialData.TargetID.Count > 0)
                    {
                        UIStore.get.data.UI_AnimationBlinkRemove(currentTutorialData.TargetID[0]);
                    }
                }
                else if (currentTutorialData.UIName == UIInventoryProgressBar.get.transform.name)
                {
                    if (currentTutorialData.TargetID != null && currentTutorialData.TargetID.Count > 0)
                    {
                        UIInventoryProgressBar.get.UI_AnimationBlinkSpeedUpButton_Remove();
                    }
                }
                else if (currentTutorialData.UIName == UICMProductionBuilding.get.transform.name)
                {
                    if (currentTutorialData.TargetID != null && currentTutorialData.TargetID.Count > 0)
                    {
                        if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_INVENTORY_READY)
                        {
                            UICMProductionBuilding.get.UI_AnimationBlinkSpeedUpButton_Remove();
                            UICMProductionBuilding.get.UI_AnimationBlinkSpeedUpButton_Stop();
                        }
                        if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_BUILDING_INVENTORY_ADD)
                        {
                            UICMProductionBuilding.get.UI_AnimationBlinkRemove(currentTutorialData.TargetID[0]);
                        }
                    }
                }
                else if (currentTutorialData.UIName == UICMField.get.transform.name)
                {
                    if (currentTutorialData.TargetID != null && currentTutorialData.TargetID.Count > 0)
                    {
                        if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_BUILDING_INVENTORY_ADD)
                        {
                            UICMField.get.UI_AnimationBlinkStop();
                            UICMField.get.UI_AnimationBlinkRemove(currentTutorialData.TargetID[0]);
                        }
                        if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_BUILDING_INVENTORY_REMOVE)
                        {
                            UICMField.get.UI_AnimationBlinkRemove("7009");
                            UICMField.get.UI_AnimationBlinkRemove("7009");
                        }
                    }
                }
                else if (currentTutorialData.UIName == UICMAnimalPaddock.get.transform.name)
                {
                    if (currentTutorialData.TargetID != null && currentTutorialData.TargetID.Count > 0)
                    {
                        if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_BUILDING_INVENTORY_ADD)
                        {
                            UICMAnimalPaddock.get.UI_AnimationBlinkRemove(currentTutorialData.TargetID[0]);
                            UICMAnimalPaddock.get.UI_AnimationBlinkRemove(currentTutorialData.TargetID[0]);
                        }
                        if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_BUILDING_INVENTORY_REMOVE)
                        {
                            UICMAnimalPaddock.get.UI_AnimationBlinkRemove("7026");
                            UICMAnimalPaddock.get.UI_AnimationBlinkRemove("7026");
                        }
                    }
                }
                else if (currentTutorialData.UIName == UIOrders.get.transform.name)
                {
                    if (currentTutorialData.TargetID != null)
                    {
                        UIOrders.get.UI_AnimationBlinkSendButton_Remove();
                        UIOrders.get.UI_AnimationBlinkSendButton_Stop();
                    }
                }
                else if (currentTutorialData.UIName == UIFriends.get.transform.name)
                {
                    UIFriends.get.UI_AnimationBlinkSendButton_Remove();
                    UIFriends.get.UI_AnimationBlinkSendButton_Stop();
                }
                else if (currentTutorialData.UIName == UIUserMap.get.transform.name)
                {
                    UIUserMap.get.UI_AnimationBlinkSendButton_Remove();
                    UIUserMap.get.UI_AnimationBlinkSendButton_Stop();
                }
            }
        }

        if (currentTutorialData.UIType == TypesData.TUTORIAL_UI_SPEECH)
        {
            // Speech stays on screen for FRIENDS, FRIENDS2 and roadside-shop steps; for FRIENDS2
            // the panel is still switched off.
            isPrevSpeech = true;

            if (currentTutorialData.EventGame != TypesData.TUTORIAL_EVENT_FRIENDS && currentTutorialData.EventGame != TypesData.TUTORIAL_EVENT_FRIENDS2 && currentTutorialData.EventGame != TypesData.TUTORIAL_EVENT_TAP_ROADSIDESHOP)
            {
                UITutorialSpeech.get.UI_DoHide_Animation();
                UITutorialSpeech.get.UI_DoHide_Animation_Speech();
            }
            if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_FRIENDS2)
            {
                UITutorialSpeech.get.panel.SetActive(false);
            }
        }
        else
        {
            isPrevSpeech = false;
        }

        // The arrow is hidden for every step; Check_Tutorial below shows it again if the next step
        // needs one.
        TutorialGIArrow.get.GI_DoHide();
        currentTutorialData.Disabled = true;

        // Saves after the step is marked Disabled and before the next step is chosen.
        LocalStorageHandler.get.data.Data_Save();

        // Must be cleared before Check_Tutorial, because the selection coroutine starts a step
        // only while currentTutorialData is null.
        currentTutorialData = null;

        Check_Tutorial();
    }

    /// <summary>
    /// The coroutine has no yield before its work, so all matching happens during this call.
    /// </summary>
    public void Tutorial_Update(string tutorialEvent, string objectID, string objectUID, int objectAmount)
    {
        StartCoroutine(Tutorial_Update_Coroutine(tutorialEvent, objectID, objectUID, objectAmount));
    }

    /// <summary>
    /// Acts only when the event equals the active step's EventGame, with one exception at the end.
    /// Counting branches add objectAmount to EventCounter and stop when it exactly equals
    /// EventCount. After any matching event the arrow is refreshed; after a stop, that applies to
    /// whichever step is now current.
    /// </summary>
    private IEnumerator Tutorial_Update_Coroutine(string tutorialEvent, string objectID, string objectUID, int objectAmount)
    {
        if (currentTutorialData != null)
        {
            if (!string.IsNullOrEmpty(currentTutorialData.EventGame))
            {
                if (currentTutorialData.EventGame == tutorialEvent)
                {
                    if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_BUILDING_ON_MAP_ADD)
                    {
                        // Only buildings listed in TargetUID count. Example: EventCount 3 and
                        // counter 2 from Tutorial_Start; placing a listed building with amount 1
                        // makes 3 and stops. Equality is required, so a total that jumps from 2 to
                        // 4 does not stop.
                        if (currentTutorialData.TargetUID.Contains(objectUID))
                        {
                            currentTutorialData.EventCounter += objectAmount;

                            if (currentTutorialData.EventCounter == currentTutorialData.EventCount)
                            {
                                Tutorial_Stop();
                            }
                        }
                    }
                    else if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_BUILDING_ON_MAP_REMOVE)
                    {
                        // Counts any building removal, with no ID or UID check.
                        currentTutorialData.EventCounter += objectAmount;

                        if (currentTutorialData.EventCounter == currentTutorialData.EventCount)
                        {
                            Tutorial_Stop();
                        }
                    }
                    else if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_BUILDING_ON_MAP_SPEED_UP)
                    {
                        // Completes when the sped-up building's ID equals TargetID[0].
                        if (currentTutorialData.TargetID[0] == objectID)
                        {
                            Tutorial_Stop();
                        }
                    }
                    else if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_EXPIRIENCE_ADD)
                    {

                    }
                    else if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_INVENTORY_ADD)
                    {

                    }
                    else if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_INVENTORY_REMOVE)
                    {

                    }
                    else if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_INVENTORY_READY)
                    {
                        // Compares with the second TargetID entry, the same slot Tutorial_Start
                        // checks.
                        if (currentTutorialData.TargetID[1] == objectID)
                        {
                            Tutorial_Stop();
                        }
                    }
                    else if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_LEVEL_ADD)
                    {

                    }
                    else if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_RESOURCE_ADD)
                    {

                    }
                    else if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_RESOURCE_REMOVE)
                    {

                    }
                    else if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_TARGET_TYPE_INVENTORY)
                    {

                    }
                    else if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_NEIGHBOR_BUY)
                    {
                        // Checks that TargetID is not empty before comparing its first entry.
                        if (currentTutorialData.TargetID.Count > 0 && currentTutorialData.TargetID[0] == objectID)
                        {
                            Tutorial_Stop();
                        }
                    }
                    else if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_GET_CHARACTER)
                    {
                        // Does not stop the step. When the arriving character matches TargetType
                        // and the current neighbor is a tutorial character, the arrow points at
                        // it; currentCharacterNeighbor must be set.
                        if (objectID == currentTutorialData.TargetType && CharacterNeighborHandler.get.currentCharacterNeighbor.data.Type == TypesData.CHARACTER_NEIGHBOR_TUTORIAL)
                        {
                            TutorialGIArrow.get.GI_DoVisible_By_Addit_Value(CharacterNeighborHandler.get.currentCharacterNeighbor.GetCellPosition, new Vector3(0, 200, 0));
                        }
                    }
                    else if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_GET_CHARACTER_WITH_PARAMETER)
                    {
                        // Points the arrow at the current neighbor for any event of this type,
                        // with no ID check.
                        TutorialGIArrow.get.GI_DoVisible_By_Addit_Value(CharacterNeighborHandler.get.currentCharacterNeighbor.GetCellPosition, new Vector3(0, 200, 0));
                    }
                    else if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_BUILDING_INVENTORY_ADD)
                    {
                        // Step "44" counts items "7003" and "7004" together toward EventCount. If
                        // it is not yet done and the inventory count of TargetID[0] has reached 0,
                        // the field-menu blink for that item is stopped and removed.
                        if(currentTutorialData.ID.Equals("44"))
                        {
                            if (objectID.Equals("7003") || objectID.Equals("7004"))
                            {
                                currentTutorialData.EventCounter += objectAmount;
                                if(currentTutorialData.EventCounter == currentTutorialData.EventCount)
                                {
                                    Tutorial_Stop();
                                }
                                else if (InventoryHandler.get.data.GetInventoryCount(currentTutorialData.TargetID[0]) == 0)
                                {
                                    UICMField.get.UI_AnimationBlinkStop();
                                    UICMField.get.UI_AnimationBlinkRemove(currentTutorialData.TargetID[0]);
                                }
                                
                            }
                        }
                        else
                        {
                            // Other steps count only the item equal to TargetID[0].
                            if(currentTutorialData.TargetID[0] == objectID)
                            {
                                currentTutorialData.EventCounter += objectAmount;

                                if(currentTutorialData.EventCounter == currentTutorialData.EventCount)
                                {
                                    Tutorial_Stop();
                                }
                            }
                        }
                    }
                    else if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_BUILDING_INVENTORY_REMOVE)
                    {
                        if (currentTutorialData.TargetID[0] == objectID)
                        {
                            currentTutorialData.EventCounter += objectAmount;

                            if (currentTutorialData.EventCounter == currentTutorialData.EventCount)
                            {
                                Tutorial_Stop();
                            }
                        }
                    }
                    else if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_BUILDING_CONSTRUCTED_COMPLETE)
                    {
                        // Completes only when the finished building's UID equals TargetUID[0].
                        if (currentTutorialData.TargetUID[0] == objectUID)
                        {
                            Tutorial_Stop();
                        }
                    }
                    else if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_BUILDING_CONSTRUCTED_COMPLETE_OPEN)
                    {
                        // Any event of this type completes the step; IDs are not checked.
                        Tutorial_Stop();
                    }
                    else if (currentTutorialData.EventGame == TypesData.TUTORIAL_UI_NEIGHBOR_BUY)
                    {
                        Tutorial_Stop();
                    }

                    // Runs for every matching event, including those whose branch above is empty.
                    Tutorial_Arrow_Update();
                }
                else if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_BUILDING_CONSTRUCTED_COMPLETE_OPEN)
                {
                    // An OPEN step still refreshes the arrow when events of other types arrive.
                    Tutorial_Arrow_Update();
                }
            }
        }

        yield return null;
    }

    public void Tutorial_Arrow_Update()
    {
        StartCoroutine(Tutorial_Arrow_Update_Coroutine());
    }

    /// <summary>
    /// Recomputes where the guide arrow points for the active step. Each event type picks the first
    /// TargetUID building in a given inventory state; if none qualifies, the arrow is left as it
    /// was.
    /// </summary>
    private IEnumerator Tutorial_Arrow_Update_Coroutine()
    {
        if (currentTutorialData != null)
        {
            if (!string.IsNullOrEmpty(currentTutorialData.EventGame))
            {
                if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_INVENTORY_ADD)
                {
                    // Inventory-add steps point at the first target building that already holds
                    // inventory.
                    BuildingType tempBuildingType = null;
                    for (int i = 0; i < currentTutorialData.TargetUID.Count; i++)
                    {
                        if (tempBuildingType == null)
                        {
                            BuildingType buildingType = BuildingHandler.get.data.Building_OnMap_Get(currentTutorialData.TargetUID[i]);
                            if (buildingType != null)
                            {
                                if (buildingType.inventoryCurrent != null)
                                {
                                    tempBuildingType = buildingType;
                                    break;
                                }
                            }
                        }
                    }
                    if (tempBuildingType != null)
                    {
                        TutorialGIArrow.get.GI_DoVisible_By_Addit_Value(tempBuildingType.GetCellPosition, new Vector3(0, 200, 0));
                        yield break;
                    }
                }

                if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_INVENTORY_REMOVE)
                {
                    // Inventory-remove steps point at the first target building with no current
                    // inventory. Production buildings are shifted by the third cell of
                    // BuildingCellShape, and the arrow uses the lower offset 155.
                    BuildingType tempBuildingType = null;
                    for (int i = 0; i < currentTutorialData.TargetUID.Count; i++)
                    {
                        
                        if (tempBuildingType == null)
                        {
                            BuildingType buildingType = BuildingHandler.get.data.Building_OnMap_Get(currentTutorialData.TargetUID[i]);
                            if (buildingType != null)
                            {
                                if (buildingType.inventoryCurrent == null)
                                {
                                    tempBuildingType = buildingType;
                                    break;
                                }
                            }
                        }
                    }
                    if (tempBuildingType != null)
                    {
                        if (tempBuildingType.data.Type == TypesData.TYPE_PRODUCTION_BUILDING)
                        {
                            TutorialGIArrow.get.GI_DoVisible_By_Addit_Value(tempBuildingType.GetCellPosition + tempBuildingType.data.BuildingCellShape[2], new Vector3(0, 155, 0));
                        }
                        else
                        {
                            TutorialGIArrow.get.GI_DoVisible_By_Addit_Value(tempBuildingType.GetCellPosition, new Vector3(0, 155, 0));
                        }
                        yield break;
                    }
                }

                if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_BUILDING_ON_MAP_ADD)
                {
                    // For TargetID[0] "3004" the arrow always points at "ChickenPaddock1", which
                    // is fetched only when TargetUID is not empty; the loop body runs at most
                    // once. There is no yield break here, but no later block matches this event.
                    if(currentTutorialData.TargetID[0] == "3004")
                    {
                        BuildingType tempBuildingType = null;

                        for (int i = 0; i < currentTutorialData.TargetUID.Count; i++)
                        {
                            if (tempBuildingType == null)
                            {
                                tempBuildingType = BuildingHandler.get.data.Building_OnMap_Get("ChickenPaddock1");
                                break;
                            }
                        }

                        if (tempBuildingType != null)
                        {
                            TutorialGIArrow.get.GI_DoVisible_By_Addit_Value(tempBuildingType.GetCellPosition, new Vector3(0, 200, 0));
                        }
                    }
                }

                if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_BUILDING_INVENTORY_ADD)
                {
                    // Points at the first target building without inventory. Fields use a low
                    // offset of 50, production buildings use their third shape cell with 200, and
                    // other buildings use 200.
                    BuildingType tempBuildingType = null;
                    for (int i = 0; i < currentTutorialData.TargetUID.Count; i++)
                    {
                        
                        if (tempBuildingType == null)
                        {
                            BuildingType buildingType = BuildingHandler.get.data.Building_OnMap_Get(currentTutorialData.TargetUID[i]);
                            if (buildingType != null)
                            {
                                if (buildingType.inventoryCurrent == null)
                                {
                                    tempBuildingType = buildingType;
                                    break;
                                }
                            }
                        }
                    }
                    if (tempBuildingType != null)
                    {
                        if (tempBuildingType.data.Type == TypesData.TYPE_FIELD)
                        {
                            TutorialGIArrow.get.GI_DoVisible_By_Addit_Value(tempBuildingType.GetCellPosition, new Vector3(0, 50, 0));
                        }
                        else if (tempBuildingType.data.Type == TypesData.TYPE_PRODUCTION_BUILDING)
                        {
                            TutorialGIArrow.get.GI_DoVisible_By_Addit_Value(tempBuildingType.GetCellPosition + tempBuildingType.data.BuildingCellShape[2], new Vector3(0, 200, 0));
                        }
                        else
                        {
                            TutorialGIArrow.get.GI_DoVisible_By_Addit_Value(tempBuildingType.GetCellPosition, new Vector3(0, 200, 0));
                        }
                        yield break;
                    }
                }

                if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_BUILDING_INVENTORY_REMOVE || currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_INVENTORY_READY || currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_BUILDING_CONSTRUCTED_COMPLETE_OPEN)
                {
                    // Ready steps need a target that holds inventory. Remove and OPEN steps accept
                    // the first existing target whatever its inventory.
                    BuildingType tempBuildingType = null;
                    for (int i = 0; i < currentTutorialData.TargetUID.Count; i++)
                    {
                        if (tempBuildingType == null)
                        {
                            BuildingType buildingType = BuildingHandler.get.data.Building_OnMap_Get(currentTutorialData.TargetUID[i]);
                            if (buildingType != null)
                            {
                                if (buildingType.inventoryCurrent != null)
                                {
                                    tempBuildingType = buildingType;
                                    break;
                                }
                                else if (currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_BUILDING_INVENTORY_REMOVE || currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_BUILDING_CONSTRUCTED_COMPLETE_OPEN)
                                {
                                    tempBuildingType = buildingType;
                                    break;
                                }
                            }
                        }
                    }
                    if (tempBuildingType != null)
                    {
                        if (tempBuildingType.data.Type == TypesData.TYPE_PRODUCTION_BUILDING)
                        {
                            TutorialGIArrow.get.GI_DoVisible_By_Addit_Value(tempBuildingType.GetCellPosition + tempBuildingType.data.BuildingCellShape[2], new Vector3(0, 155, 0));
                        }
                        else
                        {
                            TutorialGIArrow.get.GI_DoVisible_By_Addit_Value(tempBuildingType.GetCellPosition, new Vector3(0, 155, 0));
                        }
                        yield break;
                    }
                }
            }
        }

        yield return null;
    }

    public TutorialData GetTutorial()
    {
        // Next eligible step: its level requirement is met, it is not Disabled, and its Priority
        // is lowest. Example: eligible priorities 5, 2 and 9 return the priority 2 step; with
        // nothing eligible it returns null. Array.Sort is not stable, so equal priorities have no
        // guaranteed order.
        TutorialData[] tutorialDatasFilter = tutorialsData.Where(b => b.RequireLevel <= LevelHandler.get.Level && !b.Disabled).ToArray();
        Array.Sort(tutorialDatasFilter, delegate (TutorialData p1, TutorialData p2) { return p1.Priority.CompareTo(p2.Priority); });
        return tutorialDatasFilter.Length > 0 ? tutorialDatasFilter[0] : null;
    }

    public void SkipTutorialToLevel(int level)
    {
        // Disables every step whose RequireLevel is strictly below level, then saves. Example:
        // level 5 disables steps of levels 1 to 4 and leaves level 5 steps active.
        TutorialData[] tutorialDatasFilter = tutorialsData.Where(b => b.RequireLevel < level && !b.Disabled).ToArray();
        for (int i = 0; i < tutorialDatasFilter.Length; i++)
        {
            tutorialDatasFilter[i].Disabled = true;
        }

        LocalStorageHandler.get.data.Data_Save();
    }

    public void SkipTutorialToServerID(string ID)
    {
        // The ID must exist: Find returns null otherwise, and the filter reads its RequireLevel.
        // Every step in the filtered set must also have an ID that int.Parse accepts.
        TutorialData serverTutorial = tutorialsData.Find(b => b.ID == ID);
        TutorialData[] tutorialDatasFilter = tutorialsData.Where(b => b.RequireLevel <= serverTutorial.RequireLevel).ToArray();
        // IDs are compared as numbers, so "9" sorts before "10". Steps are disabled in that order.
        Array.Sort(tutorialDatasFilter, delegate (TutorialData p1, TutorialData p2) { return int.Parse(p1.ID).CompareTo(int.Parse(p2.ID)); });
        // Disables the steps ordered before the target and stops at the target, which stays
        // enabled. Example: IDs 3, 7 and 12 with ID "7" disables 3, stops at 7 and never reaches
        // 12.
        for (int i = 0; i < tutorialDatasFilter.Length; i++)
        {
            if (!tutorialDatasFilter[i].ID.Equals(ID))
            {
                tutorialDatasFilter[i].Disabled = true;
            }
            else
                break;
        }

        LocalStorageHandler.get.data.Data_Save();
    }

    /// <summary>
    /// Empty callback for the progress report; the response is ignored.
    /// </summary>
    private void TutorialProgressComplete(object responseData)
    {
    }
}
