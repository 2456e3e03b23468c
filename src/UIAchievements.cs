/*
 * Shows the player's Google Play achievements in a scrolling list, one row per achievement group,
 * and pays rubies when a row's reward is claimed. Opening the screen adds a dark tap-to-close
 * background. If the service reports a change or nothing has loaded yet, it starts the dot
 * animation, clears the rows and asks GooglePlayManager to load. The load callback groups tiers by
 * name and picks one tier per group to show. It then fills AchievementHandler's dictionary keyed
 * by tier ID and builds one row per entry, in that dictionary's order. Claiming reads the same
 * groups again and records claimed tier IDs in BGPlayServices, so each tier pays once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using System.Linq;

public class UIAchievements : MonoBehaviour, IUIProvider
{
    //Variables
    public List<GPAchievement> achievements;
    public GameObject loadingProgressBar;
    /// <summary>
    /// Found lazily under loadingProgressBar by child name the first time the screen opens, if it
    /// was not assigned.
    /// </summary>
    public UILabel loadingProgressBarTime;

    public GameObject panel;
    public bool uiResizableByScreenSize;

    public GameObject achievementItemPrefab;
    public GameObject achievementItemsParent;

    public UILabel achvCompletedLabel, achCompletedLabelStatic, achvFarmScoreLabel;

    public UIAchievementsPanel ui_achievements_panel;

    /// <summary>
    /// Recounted on every load by ProcessGroupedAchivements. Every tier counts toward
    /// achievementsOverAll and only unlocked tiers toward achievementsCompleted; both feed the
    /// "completed / overall" label.
    /// </summary>
    public int achievementsOverAll;
    public int achievementsCompleted;

    /// <summary>
    /// Row objects in creation order, searched by FindAchievementPrefabByName. Start replaces any
    /// list set in the editor, and CreateItemsCoroutine empties it before each rebuild.
    /// </summary>
    public List<GameObject> achievementObjects;

    // Singleton
    public static UIAchievements get
    {
        // Resolves through Singleton, so rows and other code reach this screen through
        // UIAchievements.get.
        get { return Singleton<UIAchievements>.Instance; }
    }

    // Default Properies
    public bool inited { get; set; }
    public bool visible { get; set; }
    public bool resizable
    {
        get { return uiResizableByScreenSize; }
        set { uiResizableByScreenSize = value; }
    }
    public string name
    {
        get { return transform.name; }
        set { transform.name = value; }
    }

    public void UI_DoInit()
    {
        // The prefab setup runs once; later calls do nothing while inited stays true.
        if (!inited)
        {
            UIScreenPrefabs.Achievements(this);
            inited = true;
        }
    }

    void Start()
    {
        achievementObjects = new List<GameObject>();
    }

    public void UI_DoVisible()
    {
        if (!visible)
        {
            if(loadingProgressBarTime == null)
            {
                loadingProgressBarTime = loadingProgressBar.transform.FindChild("loading_progress_bar_label_time").GetComponent<UILabel>();
            }
            // The background goes in before loading starts, so a tap outside the panel can close
            // the screen while rows are still loading.
            UI_DarkBackground(true);
            InitAchievements();
            UIHanlder.get.UI_Close_BesidesThis(this);
            visible = true;
            VisibleAnimation();
            UIHanlder.get.UI_DoVisibled(this);
            // Cleared after any load is requested, so reopening the screen keeps the existing rows
            // until BGPlayServices flags a change again. It is cleared even when the service is
            // not connected and nothing was loaded.
            BGPlayServices.Instance.achievementUpdated = false;
        }
    }

    /// <summary>
    /// Loading animation that adds one dot every half second. The text is cleared when it reaches
    /// four characters, so it cycles through 1 to 4 dots. The loop never ends by itself:
    /// CreateItemsCoroutine, or a failed load, stops it by its string name, which only works because
    /// it was started by that same name.
    /// </summary>
    public IEnumerator ProgressBarProcess()
    {
        loadingProgressBar.SetActive(true);
        achvCompletedLabel.gameObject.SetActive(false);
        while (true)
        {
            if(loadingProgressBarTime.text.Length == 4)
            {
                loadingProgressBarTime.text = string.Empty;
            }
            loadingProgressBarTime.text += ".";
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void UI_DoHide()
    {
        if (visible)
        {
            UI_DarkBackground(false);
            UIDarkBackground.get.UI_DoHide();
            panel.SetActive(false);
            // The scale is set straight to zero here, with no tween.
            panel.transform.localScale = new Vector3(0, 0, 0);
            visible = false;
            UIHanlder.get.UI_Hided(this);
        }
    }

    public void InitAchievements()
    {
        // Nothing loads while the service is disconnected. A load happens only if the service
        // flagged a change or no load has succeeded yet; otherwise the previous rows stay.
        if (BGPlayServices.Instance.IsConnected())
        {
            if (BGPlayServices.Instance.achievementUpdated || !BGPlayServices.Instance.achievementsLoaded)
            {
                StartCoroutine("ProgressBarProcess");
                ClearItems();
                GetAchievememts();
            }
        }
    }

    public void UI_DoUpdate()
    {
    }

    public void UI_DoResizeByScreenSize()
    {
    }

    #region Animations

    private void VisibleAnimation()
    {
        // The random ID tags this tween so DestroyAnimatedById can kill it by that ID when it
        // completes.
        string id = Random.Range(0, 10000).ToString();

        panel.SetActive(true);

        // The panel's scale follows this two-point linear path with cubic easing over 0.45 seconds
        // and ends at 0.8.
        Vector3[] _V3Path = { new Vector3(1f, 1f, 1f), new Vector3(0.8f, 0.8f, 0.8f) };

        //Animations
        HOTween.To(panel.transform, 0.45f,
            new TweenParms().Prop("localScale", new PlugVector3Path(_V3Path, PathType.Linear)).
            Id(id).
            Ease(EaseType.EaseInOutCubic).
            OnComplete(DestroyAnimatedById, new object[] { id }));
    }

    private void HideAnimation()
    {
        string id = Random.Range(0, 10000).ToString();

        //Animations
        HOTween.To(panel.transform, 0.25f,
            new TweenParms().Prop("localScale", new Vector3(0f, 0f, 0f)).
            Id(id).
            OnComplete(DestroyAnimatedById, new object[] { id }));
    }

    #endregion

    /// <summary>
    /// The dark layer is a new panel one depth below this screen's panel, under the same parent.
    /// Its stretched sprite carries a box collider and a UIButtonSend that calls UI_DoHide on this
    /// object, so a tap anywhere outside the panel closes the screen.
    /// </summary>
    private void UI_DarkBackground(bool doVisible)
    {
        Transform _Parent = panel.transform.parent;

        if (doVisible)
        {
            GameObject obj = GOM.CreateObjectLocal(_Parent.gameObject, new Vector3(0, 0, 0), Vector3.one, GameObjectHandler.get.uiDarkBackgroundPanelName);
            obj.layer = _Parent.gameObject.layer;

            UIPanel _UIPanel = obj.AddComponent<UIPanel>();
            _UIPanel.depth = panel.GetComponent<UIPanel>().depth - 1;

            // background
            GameObject _Sprite = GOM.CreateObjectLocal(obj, new Vector3(0, 0, 0), Vector3.one, GameObjectHandler.get.uiDarkBackgroundName);
            UI2DSprite _UI2DSprite = _Sprite.AddComponent<UI2DSprite>();
            _UI2DSprite.gameObject.layer = _UIPanel.gameObject.layer;
            _UI2DSprite.sprite2D = ObjectPoolHandler.get.GetSprite(GameObjectHandler.get.uiDarkBackgroundSpriteName);
            _UI2DSprite.color = UIHanlder.get.uiDarkBackgroundColor;
            UIStretch _UIStretch = _Sprite.AddComponent<UIStretch>();
            _UIStretch.style = UIStretch.Style.Both;
            _UIStretch.borderPadding = new Vector2(-200, -200);
            BoxCollider _BoxCollider = _Sprite.AddComponent<BoxCollider>();
            _BoxCollider.size = new Vector3(ResolutionManager.WidthForBoxCollider, ResolutionManager.HeightForBoxCollider, 3);
            UIButtonSend _UIButtonSend = _Sprite.AddComponent<UIButtonSend>();
            UIButtonSendParameters _UIButtonSendParameters = new UIButtonSendParameters();
            _UIButtonSendParameters.Event = UIButtonSendEvents.CALL_METHOD;
            _UIButtonSendParameters.TargetGameObject = gameObject;
            _UIButtonSendParameters.CallMethod = "UI_DoHide";
            _UIButtonSend.parameters = new UIButtonSendParameters[1] { _UIButtonSendParameters };
        }
        else
        {
            // Removal finds the layer by the same configured name it was created with; if none is
            // found, nothing happens.
            Transform child = _Parent.FindChild(GameObjectHandler.get.uiDarkBackgroundPanelName);
            if (child != null)
            {
                Destroy(child.gameObject);
            }
        }
    }

    //Animation - Destroy
    private void DestroyAnimatedById(TweenEvent e)
    {
        if (e.parms != null)
        {
            if (e.parms.Length > 0)
            {
                // The first OnComplete parameter is the ID given at creation, and every tween
                // registered under it is killed.
                string id = e.parms[0].ToString();

                if (id != null)
                {
                    foreach (Tweener tween in HOTween.GetTweensById(id, false))
                    {
                        tween.Kill();
                    }
                }
            }
        }
    }

    private void GetAchievememts()
    {
        // The handler is subscribed right before the load, once even if an earlier load has not
        // answered yet. CreateItems unsubscribes itself, so each load fires it only once.
        GooglePlayManager.ActionAchievementsLoaded -= CreateItems;
        GooglePlayManager.ActionAchievementsLoaded += CreateItems;
        GooglePlayManager.Instance.LoadAchievements();
    }

    public Dictionary<string, List<AchievementTypeData>> GroupAchievements()
    {
        Dictionary<string, List<AchievementTypeData>> groups = new Dictionary<string, List<AchievementTypeData>>();
        for (int i = 0; i < achievements.Count; i++)
        {
            GPAchievement gpAchievement = achievements[i];
            string name = gpAchievement.Name.Remove(gpAchievement.Name.Length - 2);
            if (!groups.ContainsKey(name))
            {
                groups.Add(name, new List<AchievementTypeData>());
            }
            groups[name].Add(AchievementFromGP(gpAchievement));
        }
        return groups;
    }

    public List<AchievementTypeData> ProcessGroupedAchivements()
    {
        Dictionary<string, List<AchievementTypeData>> groups = GroupAchievements();
        List<AchievementTypeData> achievementsTypeData = new List<AchievementTypeData>();
        // Reset here so repeated loads don't add to earlier counts.
        achievementsOverAll = 0;
        achievementsCompleted = 0;
        for (int i = 0; i < groups.Count; i++)
        {
            // The dictionary's value order decides the order of the result and, through
            // AchievementHandler, the order of the rows.
            var group = groups.Values.ToList()[i];

            // Sorting by level lets the pass below walk the tiers from lowest to highest.
            group = group.OrderBy(q => q.Level).ToList();

            // The lowest tier is shown unless a later tier replaces it.
            AchievementTypeData achvLevelMax = group[0];
            int currentLevelMax = 0;
            bool complete = false;

            for (int j = 0; j < group.Count; j ++)
            {
                AchievementTypeData achievementTypeData = group[j];
                // The tier's own GPAchievement, matched by full name; it exists because the group
                // was built from the same list.
                GPAchievement gpAchievement = achievements.Where(q => q.Name == achievementTypeData.Name).First();
                achievementsOverAll++;
                int level = int.Parse(gpAchievement.Name[gpAchievement.Name.Length - 1].ToString());
                if (gpAchievement.State == AchievementState.Unlocked)
                {
                    achievementsCompleted++;
                    currentLevelMax = level > currentLevelMax ? level : currentLevelMax;
                    // Once tier 3 is unlocked the group is complete and shows tier 3; complete
                    // stops any later locked tier from replacing it.
                    if (currentLevelMax == 3)
                    {
                        achvLevelMax = AchievementFromGP(gpAchievement);
                        achvLevelMax.Level = 3;
                        complete = true;
                    }
                }
                else
                {
                    // A locked tier replaces the shown one only if it is not below it, is at most
                    // one level above the highest unlocked tier, and tier 3 is not done. With tier
                    // 1 unlocked and tiers 2 and 3 locked, tier 1 sets currentLevelMax to 1. Tier
                    // 2 passes (2 >= 1, distance 1) and is shown; tier 3 fails (distance 2). The
                    // group shows tier 2 as the next goal.
                    if (level >= achvLevelMax.Level && Mathf.Abs(currentLevelMax - level) <= 1 && !complete)
                    {
                        achvLevelMax = AchievementFromGP(gpAchievement);
                        achvLevelMax.Level = level;
                    }
                }
            }
            // One entry per group, so the result has as many entries as there are groups.
            achievementsTypeData.Add(achvLevelMax);
        }
        return achievementsTypeData;
    }

    /// <summary>
    /// Level is the name's last character parsed as a number, so that character must be a digit or
    /// int.Parse throws. Exp starts empty.
    /// </summary>
    public AchievementTypeData AchievementFromGP(GPAchievement gpAchievement)
    {
        return new AchievementTypeData
        {
            ID = gpAchievement.Id,
            DescriptionID = gpAchievement.Description,
            Level = int.Parse(gpAchievement.Name[gpAchievement.Name.Length - 1].ToString()),
            Exp = new List<int> { },
            Name = gpAchievement.Name
        };
    }

    private void CreateItems(GooglePlayResult result)
    {
        GooglePlayManager.ActionAchievementsLoaded -= CreateItems;
        if(result.isSuccess)
        {
            BGPlayServices.Instance.achievementsLoaded = true;
            // The rows are built from GooglePlayManager's list as it stands when the load answers.
            achievements = GooglePlayManager.Instance.Achievements;
            List<AchievementTypeData> achievementsTypeData = ProcessGroupedAchivements();
                
            achvCompletedLabel.text = achievementsCompleted + " / " + achievementsOverAll;

            // The dictionary is rebuilt keyed by tier ID, one entry per group.
            // CreateItemsCoroutine and CreateItem index into it, so its order sets the row order.
            AchievementHandler.get.achievementsTypeData.Clear();
            for (int i = 0; i < achievementsTypeData.Count; i ++)
            {
                AchievementTypeData achvType = achievementsTypeData[i];
                AchievementHandler.get.achievementsTypeData.Add(achvType.ID, achvType);
            }
            StartCoroutine(CreateItemsCoroutine());
        }
        else
        {
            // On failure the dots stop and the completed label comes back, still showing its
            // previous text.
            Debug.LogError("Achievements load fail: " + result.message);
            StopCoroutine("ProgressBarProcess");
            loadingProgressBar.SetActive(false);
            achvCompletedLabel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Each CreateItem runs up to its only yield inside StartCoroutine. So every row is built and
    /// listed in achievementObjects before the dot animation stops.
    /// </summary>
    private IEnumerator CreateItemsCoroutine()
    {
        achievementObjects.Clear();
        achvCompletedLabel.gameObject.SetActive(true);
        for (int i = 0; i < AchievementHandler.get.achievementsTypeData.Count; i++)
        {
            StartCoroutine(CreateItem(i));
        }
        StopCoroutine("ProgressBarProcess");
        loadingProgressBar.SetActive(false);
        yield return null;
    }


    private IEnumerator CreateItem(int iteration)
    {
        // Rows stack 350 units apart from y = 175: row 0 at 175, row 1 at -175, row 2 at -525. The
        // scroll panel's range uses the same 350 per child.
        Vector3 startPosition = new Vector3(-38, 175 - 350 * iteration, 0);
        GameObject achvItem = Instantiate(achievementItemPrefab);
        achvItem.transform.parent = achievementItemsParent.transform;
        achvItem.transform.localPosition = startPosition;
        achvItem.transform.localScale = Vector3.one;
        achievementObjects.Add(achvItem);

        // The row's tier is the dictionary entry at this index, looked up again by name in
        // achievements.
        AchievementTypeData achvType = AchievementHandler.get.achievementsTypeData.Values.ToList()[iteration];
        GPAchievement gpAchievement = achievements.Where(q => q.Name == achvType.Name).First();
        int currentSteps = gpAchievement.CurrentSteps;
        // A locked tier whose steps are all done shows 0 steps rather than a full bar.
        if (gpAchievement.CurrentSteps == gpAchievement.TotalSteps && gpAchievement.State != AchievementState.Unlocked)
        {
            currentSteps = 0;
        }
        int level = int.Parse(gpAchievement.Name[gpAchievement.Name.Length - 1].ToString());

        string name = achvType.Name;
        string description = achvType.DescriptionID;
        string pbval = currentSteps + "/" + gpAchievement.TotalSteps.ToString();

        UILabel name_label = GOM.FindInChild<UILabel>(achvItem, "achievement_item_label_name");
        UILabel level_label = GOM.FindInChild<UILabel>(achvItem, "achievement_item_label_level");
        UILabel desc_label = GOM.FindInChild<UILabel>(achvItem, "achievement_item_label_description");

        GameObject achvItemPB = GOM.FindChild(achvItem, "achievement_progress_bar");
        UILabel pbval_label = GOM.FindInChild<UILabel>(achvItemPB, "ui_progress_bar_object_label_value");
        UI2DSprite pbval_sprite = GOM.FindInChild<UI2DSprite>(achvItemPB, "ui_progress_bar_object_foreground");

        // A locked tier shows one less than its own level, the number of tiers done before it; an
        // unlocked tier shows its own level. Shells 1 up to that level are switched on. A locked
        // tier 2 shows one shell, an unlocked tier 3 shows three, and level 0 shows none.
        if(gpAchievement.State != AchievementState.Unlocked)
        {
            level--;
        }

        if(level > 0 && level < 4)
        { 
            for (int i = 1; i <= level; i ++)
            {
                achvItem.transform.FindChild("shell_" + i).gameObject.SetActive(true);
            }
        }
        
        name_label.text = name;
        level_label.text = level.ToString();
        desc_label.text = description;
        pbval_label.text = pbval;
        // The bar fills by the fraction of steps done; for example, 3 of 10 steps gives 0.3.
        pbval_sprite.fillAmount = (float)currentSteps / (float)gpAchievement.TotalSteps;

        BoxCollider bc = achvItem.transform.GetOrAddComponent<BoxCollider>();
        bc.center = new Vector3(44.5f, -17.3f, 0f);
        bc.size = new Vector3(1650f, 285f, 2f);
        bc.isTrigger = true;

        UIAchievementsItem ach_item = achvItem.transform.GetOrAddComponent<UIAchievementsItem>();
        // Both sizes are one, so the press and release tweens in UIAchievementsItem keep the row
        // at scale one.
        ach_item.size_source = Vector3.one;
        ach_item.size_target = Vector3.one;
        ach_item.achievement = gpAchievement;

        GameObject claimButton = achvItem.transform.FindChild("achievement_claim_reward").gameObject;
        UIButtonSend claimButtonComponent = claimButton.GetComponent<UIButtonSend>();
        // The claim button's UIButtonSend needs at least two parameters. The first calls
        // UI_Claim_Reward on this screen with the tier ID, and the second targets the button
        // itself.
        claimButtonComponent.parameters[0].TargetGameObject = this.gameObject;
        claimButtonComponent.parameters[0].ValueCallMethodString = gpAchievement.Id;
        claimButtonComponent.parameters[0].CallMethod = "UI_Claim_Reward";
        claimButtonComponent.parameters[1].TargetGameObject = claimButton;

        string achievementName = gpAchievement.Name.Remove(gpAchievement.Name.Length - 2);
        // The row was already added to achievementObjects, so the highlight below can find it.
        if (BGPlayServices.Instance.newAchievements.Contains(achievementName))
        {
            UI_HighlightAchievement(achievementName, true);
        }
        yield return null;
    }

    /// <summary>
    /// Switches a row between its progress view and its claim view. The ruby count is the sum of
    /// levels of the group's unlocked tiers not yet recorded as claimed; with tiers 1 and 2
    /// unlocked and neither claimed, it shows 3. The name must be a group key and must match a
    /// listed row, or the lookups throw.
    /// </summary>
    public void UI_HighlightAchievement(string name, bool highlight = true)
    {
        GameObject achievementObject = FindAchievementPrefabByName(name);
        Dictionary<string, List<AchievementTypeData>> groups = GroupAchievements();
        List<AchievementTypeData> tiers = groups[name];
        int rubiesCount = 0;
        foreach (AchievementTypeData g in tiers)
        {
            GPAchievement gpAchievement = GooglePlayManager.Instance.GetAchievement(g.ID);
            if (gpAchievement.State == AchievementState.Unlocked && !BGPlayServices.Instance.achievementsFormLoadingData.id_achievement.Contains(g.ID))
            {
                rubiesCount += g.Level;
            }
        }
        GameObject prBar = achievementObject.transform.FindChild("achievement_progress_bar").gameObject;
        prBar.SetActive(!highlight);
        GameObject claimButton = achievementObject.transform.FindChild("achievement_claim_reward").gameObject;
        claimButton.SetActive(highlight);
        GameObject rubies = achievementObject.transform.Find("achievement_item_label_ruby").gameObject;
        rubies.SetActive(highlight);
        UILabel ruby_label = rubies.GetComponent<UILabel>();
        ruby_label.text = rubiesCount.ToString();
        GameObject rubySprite = (achievementObject.transform.Find("achievement_item_sprite_ruby")).gameObject;
        rubySprite.SetActive(highlight);
    }

    /// <summary>
    /// Returns the last listed row whose achievement name contains the given text, or null if none
    /// does. Matching is by substring, so a group name contained in another group's name matches
    /// both rows.
    /// </summary>
    public GameObject FindAchievementPrefabByName(string name)
    {
        GameObject result = null;
        foreach (GameObject achObj in achievementObjects)
        {
            UIAchievementsItem item = achObj.GetComponent<UIAchievementsItem>();
            if (item.achievement.Name.Contains(name))
            {
                result = achObj;
            }
        }
        return result;
    }

    /// <summary>
    /// This pays each unlocked, unclaimed tier in the group, with rubies equal to its level, records
    /// it as claimed and reports it to the service, then resets the row and the shells.
    /// </summary>
    public void UI_Claim_Reward(string id)
    {
        GPAchievement achievement = GooglePlayManager.Instance.GetAchievement(id);
        string name = achievement.Name.Remove(achievement.Name.Length - 2);
        Dictionary<string, List<AchievementTypeData>> groups = GroupAchievements();
        List<AchievementTypeData> tiers = groups[name];
        foreach (AchievementTypeData g in tiers)
        {
            GPAchievement gpAchievement = GooglePlayManager.Instance.GetAchievement(g.ID);
            if (gpAchievement.State != AchievementState.Unlocked || BGPlayServices.Instance.achievementsFormLoadingData.id_achievement.Contains(g.ID))
            {
                continue;
            }
            else
            {
                UI_MoveRubyAnimation(name, g.Level);
                // The tier is recorded as claimed before the report is sent, so a second claim
                // skips it even if the report has not finished.
                BGPlayServices.Instance.achievementsFormLoadingData.id_achievement.Add(g.ID);
                StartCoroutine(BGPlayServices.Instance.SendAchievementUnlocked(gpAchievement.Id));
            }
        }
        if (BGPlayServices.Instance.newAchievements.Contains(name))
        {
            // Once claimed, the group no longer counts as new, so a rebuild won't highlight its
            // row again.
            BGPlayServices.Instance.newAchievements.Remove(name);
        }
        UIAchievements.get.HighlightShells();
        UI_HighlightAchievement(name, false);
        HighlightShells();
    }

    public void UI_MoveRubyAnimation(string name, int ruby)
    {
        // The ruby animation starts at the world position of the row's ruby sprite, so a row for
        // the name must exist.
        GameObject achievement = FindAchievementPrefabByName(name);
        GameObject rubies = (achievement.transform.Find("achievement_item_sprite_ruby")).gameObject;
        UIResource.get.UI_Resource_Add_FromUI(TypesData.TYPE_RESOURCE_RUBY, ruby, rubies.transform.position);
    }

    private void ClearItems()
    {
        // In Unity, Destroy takes effect at the end of the frame, so the children still exist
        // while this loop runs. achievementObjects is emptied later, in CreateItemsCoroutine.
        foreach(Transform t in achievementItemsParent.transform)
        {
            Destroy(t.gameObject);
        }
        achievements = new List<GPAchievement>();
    }

    public void HighlightShells()
    {
        // A friend's shells are not the player's.
        if (UserHandler.get.visitedUser != null)
        {
            return;
        }

        // The building is fetched by this fixed ID and must be a BuildingTypeSpecialBuilding, or
        // the cast throws.
        BuildingTypeSpecialBuilding building = (BuildingTypeSpecialBuilding)BuildingHandler.get.buildingDataManager.Building_OnMap_Get_By_ID("5001");
        building.HighlightShells();
    }
}
