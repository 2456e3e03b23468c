/*
 * Shows a paged newspaper of goods on sale as a dialog. Opening it registers it once with
 * UIHanlder, builds one paper object per page, asks BGClientHandler for the magazine, and scales
 * the panel in over a darkened backdrop. The network callback turns the response into
 * RoadSideTypeData items, recounts the pages, destroys and rebuilds every paper, then steps one
 * page right after half a second. Pages sit paperWidth apart on X and are stored in newspaperData
 * in page order. currentPage holds the page as zero or a negative number, so
 * newspaperData[Abs(currentPage)] is the paper on show. Paging calls UICenterOnChild, whose
 * onCenter and onFinished events rescale the papers, sync currentPage and settle the scroll panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Core;

public class UIGiftCards : MonoBehaviour, IUIProvider
{
    public static UIGiftCards get { get { return Singleton<UIGiftCards>.Instance; } }

    /// <summary>
    /// Page count; it stays 7 until a network response replaces it with a count derived from the
    /// item total.
    /// </summary>
    public int maxPageCount = 7;

    public GameObject panel;

    public bool uiResizableByScreenSize;

    public GameObject paperItemsParent;

    public GameObject paperItemPrefab;
    public GameObject paperItemPrefabForSmartphones;

    public GameObject paperItemOnSalePrefab;

    public List<NewspaperTypeData> newspaperData;

    /// <summary>
    /// Zero for the first page and negative beyond it, so page 2 is stored as -2; PaperScale copies
    /// a paper's PaperNumber, which is the negated page, into it.
    /// </summary>
    public int currentPage;

    /// <summary>
    /// Horizontal spacing between papers; page n sits at x = n * paperWidth.
    /// </summary>
    public float paperWidth = 1750;

    Vector3[] positions = new Vector3[]
    {
        new Vector3(-385, 300, 0),
        new Vector3( 365, 300, 0),
        new Vector3(-385, -310, 0),
        new Vector3( 365, -310, 0),
    };

    bool tableLine;
    int tableRow;
    int tableColumn;

    public bool networkLoadComplete;
    /// <summary>
    /// RealTime.time of the last finished load; 0 means nothing has loaded yet.
    /// </summary>
    public float networkLoadedLastTime;

    public GameObject uiButtonLeft;
    public GameObject uiButtonRight;
    public GameObject uiButtonClose;

    public List<string> visitedItems;

    public List<RoadSideTypeData> newspaperItems;

    public UIScrollView scrollView;

    public UICenterOnChild centering;

    public bool inited { get; set; }
    public bool visible { get; set; }
    public bool resizable { get { return uiResizableByScreenSize; } set { uiResizableByScreenSize = value; } }
    /// <summary>
    /// Reads and writes the transform's name, which is the GameObject's name.
    /// </summary>
    public string name { get { return transform.name; } set { transform.name = value; } }

    public void UI_DoInit()
    {
        // The inited guard runs the setup once, so the centering handlers are attached only once.
        if(!inited)
        {
            UIScreenPrefabs.Newspaper(this);
            UIHanlder.get.UI_Add(this);

            visitedItems = new List<string>();

            inited = true;

            centering = scrollView.gameObject.GetComponent<UICenterOnChild>();
            centering.onCenter += PaperScale;
            centering.onFinished += OnCenterFinish;

            // Papers built here use whatever newspaperItems holds before any network response
            // arrives.
            UI_Papers_Create();
        }
    }

    public void UI_DoVisible()
    {
        if(!visible)
        {
            // The paging buttons stay hidden until UI_Button_update runs after the data has
            // loaded.
            uiButtonLeft.SetActive(false);
            uiButtonRight.SetActive(false);

            visible = true;

            UIHanlder.get.UI_Close_BesidesThis(this);

            // Init must come before the page move below, which reads centering and newspaperData.
            UI_DoInit();
            // Network_UpdateData is passed as the callback that rebuilds the pages from the
            // response.
            Network_GetData();
            UI_DarkBackground(true);
            VisibleAnimation();
            UI_Papers_Move_Animation(currentPage);

            UIHanlder.get.UI_DoVisibled(this);
        }
    }

    public void UI_DoHide()
    {
        if(visible)
        {
            UI_DarkBackground(false);
            panel.SetActive(false);

            visible = false;

            UIHanlder.get.UI_Hided(this);
        }
    }

    public void UI_DoUpdate()
    {
    }

    public void UI_DoResizeByScreenSize()
    {
    }

    void VisibleAnimation()
    {
        panel.SetActive(true);

        float time = 0.45f;

        // A first open, or one at least 120 seconds after the last load, animates over 1 second
        // instead of 0.45.
        if (networkLoadedLastTime == 0 || networkLoadedLastTime + 120 <= RealTime.time)
        {
            time = 1;
        }

        // The random id tags the tween so that GOM.DestroyAnimatedById can find it on completion.
        string tweenID = Random.Range(0, 10000).ToString();
        Vector3[] path = new Vector3[] { new Vector3(1f, 1f, 1f), new Vector3(0.78f, 0.78f, 0.78f) };
        Holoville.HOTween.HOTween.To(panel.transform, time, new TweenParms().Prop("localScale", new PlugVector3Path(path, PathType.Curved)).Id(tweenID).Ease(EaseType.EaseInOutCubic).OnComplete(GOM.DestroyAnimatedById, tweenID));
    }

    void UI_DarkBackground(bool doVisible)
    {
        Transform parentTransform = panel.transform.parent;

        if (doVisible)
        {
            // The backdrop panel goes under the panel's parent with a depth one below the panel's.
            GameObject uiDarkBackgroundPanel = GOM.CreateObjectLocal(parentTransform.gameObject, Vector3.zero, Vector3.one, GameObjectHandler.get.uiDarkBackgroundPanelName);
            uiDarkBackgroundPanel.layer = parentTransform.gameObject.layer;
            UIPanel uiDarkBackgroundPanelUIPanel = uiDarkBackgroundPanel.AddComponent<UIPanel>();
            uiDarkBackgroundPanelUIPanel.depth = panel.GetComponent<UIPanel>().depth - 1;

            GameObject uiDarkBackground = GOM.CreateObjectLocal(uiDarkBackgroundPanel, Vector3.zero, Vector3.one, GameObjectHandler.get.uiDarkBackgroundName);
            UI2DSprite uiDarkBackgroundUI2DSprite = uiDarkBackground.AddComponent<UI2DSprite>();
            uiDarkBackgroundUI2DSprite.gameObject.layer = uiDarkBackgroundPanelUIPanel.gameObject.layer;
            uiDarkBackgroundUI2DSprite.sprite2D = ObjectPoolHandler.get.GetSprite(GameObjectHandler.get.uiDarkBackgroundSpriteName);
            uiDarkBackgroundUI2DSprite.color = UIHanlder.get.uiDarkBackgroundColor;
            UIStretch uiDarkBackgroundUIStretch = uiDarkBackground.AddComponent<UIStretch>();
            uiDarkBackgroundUIStretch.style = UIStretch.Style.Both;
            // The negative padding makes the stretched sprite larger than the area it stretches
            // to.
            uiDarkBackgroundUIStretch.borderPadding = new Vector2(-200, -200);
            BoxCollider uiBoxCollider = uiDarkBackground.AddComponent<BoxCollider>();
            // The collider is twice the ResolutionManager collider size, so input raycasts hit the
            // backdrop across the view.
            uiBoxCollider.size = new Vector3(ResolutionManager.WidthForBoxCollider * 2, ResolutionManager.HeightForBoxCollider * 2, 3);
        }
        else
        {
            // Looks the backdrop up by the same name it was created with.
            GameObject uiDarkBackground = parentTransform.FindChild(GameObjectHandler.get.uiDarkBackgroundPanelName).gameObject;

            if (uiDarkBackground != null)
            {
                Destroy(uiDarkBackground);
            }
        }
    }

    public void UI_Papers_Create()
    {
        // One page for each page number that paging can reach; the pages after the first hold the
        // goods on sale.
        for (int i=0; i<maxPageCount; i++)
        {
            // Each coroutine adds its page to newspaperData before yielding, so list order matches
            // page order and X position.
            UI_Paper_Create(i, GetPageItems(i, newspaperItems.ToArray()));
        }
    }

    public void Network_GetData()
    {
        BGClientHandler.get.GetMagazine(UserHandler.get.data.GetLogin, Network_UpdateData);
    }

    public void Network_UpdateData(object networkResponseData)
    {
        // as yields null if the response is of another type.
        BGMagazine.BGMagazineResponse response = networkResponseData as BGMagazine.BGMagazineResponse;
        Network_CreatePapers(response);
    }

    public void Network_CreatePapers(BGMagazine.BGMagazineResponse response)
    {
        // Four items per page on smartphones and nine otherwise; GetPageItems uses the same split.
        int itemsPerPage = SmartphoneDetector.get.IsSmartphone ? 4 : 9;
        // Item pages plus the first page plus a partial page, for example 10 items at 9 per page:
        // 10 / 9 = 1, plus 1 gives 2, and the remainder of 1 gives 3; 9 items give 2; 0 items give
        // 1.
        maxPageCount = response.typeID.Count / itemsPerPage;
        maxPageCount++;

        if (response.typeID.Count % itemsPerPage > 0)
        {
            maxPageCount++;
        }

        newspaperItems = new List<RoadSideTypeData>();
        // Each parallel list is read at the index of id_obj, so every list must be at least as
        // long. typeID fills both ID and Type, and userID fills both UserID and FriendID.
        for (int i = 0; i < response.id_obj.Count; i++)
        {
            newspaperItems.Add(new RoadSideTypeData { UID = response.id_obj[i], ID = response.typeID[i], Type = response.typeID[i], Count = response.count[i],
                Price = response.price[i], UserID = response.userID[i], FriendID = response.userID[i], UserName = response.farmName[i] });
        }

        networkLoadComplete = true;
        networkLoadedLastTime = RealTime.time;

        // The clear must come before the new list is made, because UI_Paper_Items_Clear empties
        // and nulls newspaperData; UI_Papers_Create then fills the new list.
        UI_Paper_Items_Clear();
        newspaperData = new List<NewspaperTypeData>();
        UI_Papers_Create();

        StartCoroutine(UI_AutoScroll());
    }

    IEnumerator UI_AutoScroll()
    {
        // The clear reset currentPage to 0, so this moves from the first page to page 1, then
        // refreshes the buttons.
        yield return new WaitForSeconds(0.5f);
        ChangePageRight();
        UI_Button_update();
    }

    public NewspaperTypeData GetPageItems(int paper, RoadSideTypeData[] newspaperItemsData)
    {
        NewspaperTypeData newspaperTypeData = new NewspaperTypeData();
        // Stored negated to match the sign of currentPage.
        newspaperTypeData.PaperNumber = -paper;
        newspaperTypeData.PaperOnSales = new List<RoadSideTypeData>();

        RoadSideTypeData[] newspaperIntData = null;

        int itemsPerPage = SmartphoneDetector.get.IsSmartphone ? 4 : 9;
        // Slice bounds for page p: p = 1 at 9 per page gives 0 and 9, p = 2 gives 9 and 18, and
        // page 0 gives -9 and 0; GOM.RoadSideItemsRange does the slicing.
        int paperStart = (paper - 1) * itemsPerPage;
        int paperEnd = paper * itemsPerPage;

        newspaperIntData = GOM.RoadSideItemsRange(newspaperItemsData, paperStart, paperEnd);

        for (int i = 0; i < newspaperIntData.Length; i++)
        {
            newspaperTypeData.PaperOnSales.Add(newspaperIntData[i]);
        }

        return newspaperTypeData;
    }

    public void UI_Paper_Create(int paperPageNumber, NewspaperTypeData paperTypeData)
    {
        StartCoroutine(UI_Paper_CreateCoroutine(paperPageNumber, paperTypeData));
    }

    /// <summary>
    /// Everything before yield return null runs inside StartCoroutine, so the paper is built and
    /// added to newspaperData at once, in call order.
    /// </summary>
    IEnumerator UI_Paper_CreateCoroutine(int paperPageNumber, NewspaperTypeData paperTypeData)
    {
        GameObject paperObject = null;
        paperObject = Instantiate(paperItemPrefab);

        paperObject.transform.parent = paperItemsParent.transform;
        // Page 2 with the default width lands at x = 3500.
        paperObject.transform.localPosition = new Vector3(paperPageNumber * paperWidth, 0, 0);
        paperTypeData.paperObject = paperObject;

        GameObject paperText = paperObject.transform.FindChild("paper_item_content_text").gameObject;

        GameObject paperItemsObjectParent = paperObject.transform.FindChild("paper_item_sell_items_parent").gameObject;

        GameObject paperItemNumberParent = paperObject.transform.FindChild("paper_item_number").gameObject;
        GameObject paperItemNumberFontObject = GOM.FindChild(paperItemNumberParent, "paper_item_number_font");

        UILabel paperItemNumber = paperItemNumberFontObject.GetComponent<UILabel>();

        UINewspaperPaper uiNewspaperPaper = paperObject.AddComponent<UINewspaperPaper>();

        // The trigger collider and UIDragScrollView let drags that start on a paper scroll the
        // view.
        var bc = paperObject.AddComponent<BoxCollider2D>();
        bc.size = new Vector3(1600, 1350);
        bc.isTrigger = true;

        paperObject.AddComponent<UIDragScrollView>();
        uiNewspaperPaper.UI_Items_Create(paperTypeData.PaperOnSales, paperItemsObjectParent, paperItemOnSalePrefab);
        paperItemNumber.text = (paperPageNumber + 1).ToString();

        // The first page keeps full scale and its text and hides its number; every other page
        // shrinks to 0.75 and loses the text.
        if (paperPageNumber == 0)
        {
            paperObject.transform.localScale = new Vector3(1f, 1f, 1f);
            paperText.SetActive(true);
            paperItemNumberParent.SetActive(false);
        }
        else
        {
            paperObject.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            Destroy(paperText);
        }

        newspaperData.Add(paperTypeData);
        yield return null;
    }

    public void UI_Button_update()
    {
        // currentPage 0 is the first page, which shows only the right button. If Abs(currentPage)
        // + 1 equals maxPageCount, it is the last page (for example -2 with 3 pages), which shows
        // only the left button. Any other page shows both.
        if (currentPage >= 0)
        {
            uiButtonLeft.SetActive(false);
            uiButtonRight.SetActive(true);
        }
        else if (Mathf.Abs(currentPage) + 1 == maxPageCount)
        {
            uiButtonLeft.SetActive(true);
            uiButtonRight.SetActive(false);
        }else{
            uiButtonLeft.SetActive(true);
            uiButtonRight.SetActive(true);
        }
    }

    public void ChangePageLeft()
    {
        // centering is fetched here if it is still unset.
        if (centering == null)
        {
            centering = scrollView.gameObject.GetComponent<UICenterOnChild>();
        }

		// The sound plays even when the move is refused below.
		AudioHandler.get.AudioPlay("ui_newspaper_change_paper", gameObject);

        // Left paging does nothing until a network load has finished.
        if (!networkLoadComplete)
        {
            return;
        }

        // Stops at page 0.
        if (currentPage < 0)
        {
            currentPage += 1;

            UI_Papers_Move_Animation(currentPage);
        }

        UI_Button_update();
    }

    public void ChangePageRight()
    {
        if (centering == null)
        {
            centering = scrollView.gameObject.GetComponent<UICenterOnChild>();
        }

		AudioHandler.get.AudioPlay("ui_newspaper_change_paper", gameObject);

        // With 3 pages the bound is -2: 0 goes to -1, -1 goes to -2, and -2 stays.
        if (currentPage > -maxPageCount + 1)
        {
            currentPage -= 1;

            UI_Papers_Move_Animation(currentPage);
        }

        UI_Button_update();
    }

    public void OnCenterFinish()
    {
        GameObject paperObject = centering.centeredObject;

        // Springs the panel to the negated position of the centered paper at strength 8 and aligns
        // the clip offset with that paper's x.
        SpringPanel.Begin(scrollView.panel.gameObject, paperObject.transform.localPosition * -1, 8);
        scrollView.panel.clipOffset = new Vector2(paperObject.transform.localPosition.x, 0);
    }

    public void PaperScale(GameObject paperObject)
    {
        string tweenID = Random.Range(0, 10000).ToString();

        NewspaperTypeData[] paperTypeData = newspaperData.ToArray();

        foreach (NewspaperTypeData item in paperTypeData)
        {
            // The centered paper sets currentPage; every other paper shrinks to 0.75 over 0.45
            // seconds.
            if (item.paperObject == paperObject)
            {
                currentPage = item.PaperNumber;
            }
            else
            {
                tweenID = Random.Range(0, 10000).ToString();
                Holoville.HOTween.HOTween.To(item.paperObject.transform, 0.45f, new TweenParms().Prop("localScale", new Vector3(0.75f, 0.75f, 0.75f)).Id(tweenID).Ease(EaseType.EaseInOutCubic).OnComplete(GOM.DestroyAnimatedById, tweenID));
            }
        }

        tweenID = Random.Range(0, 10000).ToString();

        // The centered paper grows back to full scale.
        Holoville.HOTween.HOTween.To(paperObject.transform, 0.45f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Id(tweenID).Ease(EaseType.EaseInOutCubic).OnComplete(GOM.DestroyAnimatedById, tweenID));

        UI_Button_update();
    }

    public void UI_Papers_Move_Animation(int pageNumber)
    {
        // Relies on newspaperData index equalling the page; Abs maps the negative currentPage to
        // it.
        GameObject paperObject = newspaperData[Mathf.Abs(pageNumber)].paperObject;
        centering.CenterOn(paperObject.transform);
    }

    public void UI_Papers_Move_Animation_Update()
    {
        // With fewer than two pages nothing is rescaled.
        if (maxPageCount < 2)
        {
            return;
        }

        for (int i = 0; i < newspaperData.Count; i++)
        {
            // Scale shrinks with distance from the scroll offset. At x = 875 and width 1750, init
            // is 0.5, so pages 0 and 1 get 1 - 0.5 + 0.35 = 0.85, and page 2 gets -0.15, clamped
            // to 0.75.
            float paperX = Mathf.Abs(paperItemsParent.transform.localPosition.x);
            float init = paperX / paperWidth;
            float scale = 1 - Mathf.Abs(init - i) + 0.35f;
            scale = Mathf.Clamp(scale, 0.75f, 1);

            GameObject paperObject = newspaperData[i].paperObject;
            paperObject.transform.localScale = new Vector3(scale, scale, 1);
        }
    }

    void UI_Paper_Items_Clear()
    {
        // Resets paging and the scroll position, collapses the panel scale to zero, and destroys
        // every paper object.
        visitedItems.Clear();
        newspaperData.Clear();
        // Left null; the caller must assign a new list before papers are created.
        newspaperData = null;

        currentPage = 0;
        paperItemsParent.transform.localPosition = Vector3.zero;
        panel.transform.localScale = Vector3.zero;

        foreach (Transform item in paperItemsParent.transform)
        {
            Destroy(item.gameObject);
        }
    }
}
