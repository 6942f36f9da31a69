/*
 * Shows a tooltip with an item's name, description and icon, placed next to a target
 * RectTransform. The item-ID overload builds an ItemInfo and hands its fields to the string
 * overload. That overload parents the tip to the target to place it at the target's corner, then
 * moves it back to its original parent. It shifts the tip right or down when it crosses the
 * parent's left or top edge, and then shows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipPanel : BaseUIClass
{
    // 道具名稱
    public Text ItemName;
    // 道具介紹
    public Text Description;
    // icon圖片
    public RawImage IconPic;

    // 預設的錨點
    private Vector2 _preferAnchor = new Vector2(0.0f, 1.0f);
    // 預設的軸心
    private Vector2 _preferPivot = new Vector2(1.0f, 0.0f);
    // 最終要設定的座標
    private Vector2 _finalPos = Vector2.zero;

    // 父物件
    private GameObject _parentObj;

    public override void SetVisible(bool isVisible)
    {
        if (isVisible)
            Init();
        gameObject.SetActive(isVisible);
    }

    public void Init()
    {

    }

    public void SetItemInfo(int itemID, RectTransform rtTarget)
    {
        NorneDor.ItemInfo itemInfo = new NorneDor.ItemInfo();
        itemInfo.SetItem(itemID, 1, 0.0);
        // If ItemInfo ends with an ItemID of zero or less, nothing is updated or shown.
        if (itemInfo.ItemID > 0)
        {
            SetItemInfo(itemInfo.ItemName, itemInfo.Description, itemInfo.IconID, rtTarget);
        }
    }

    public void SetItemInfo(string itemName, string description, string iconID, RectTransform rtTarget)
    {
        // Only ItemName is null-checked; Description and IconPic are used directly.
        if(ItemName != null) ItemName.text = itemName;
        Description.text = description;
        _setIcon(iconID);

        //目前設定tip的位置在道具的左上方，因此要先做偏移
        //這邊做父物件的轉換，要先把道具轉成tip的父物件，偏移後在轉回父物件
        //避免子物件隨父物件縮放(等比或非等比)後座標跑掉
        if(_parentObj == null)
        {
            _parentObj = transform.parent.gameObject;
        }
        // SetParent(Transform) keeps the world position by default. Placing the tip while it is a
        // child of the target, then parenting it back, carries the corner position into the
        // original parent's space.
        transform.SetParent(rtTarget.transform);


        RectTransform rtTip = (transform as RectTransform);

        rtTip.anchorMin = _preferAnchor;
        rtTip.anchorMax = _preferAnchor;
        rtTip.pivot = _preferPivot;

        //設定tip要偏移的量
        float xPos = 0.0f;
        // The horizontal fallback moves the tip right by its own width plus the target's, from the
        // target's left side to its right side. The vertical fallback moves it down by both
        // heights.
        float addXPos = rtTip.rect.size.x + rtTarget.rect.size.x;
        
        float yPos = 0.0f;
        float addYPos = (rtTip.rect.size.y + rtTarget.rect.size.y) * -1.0f;

        _finalPos.x = xPos;
        _finalPos.y = yPos;

        //先偏移道具的量
        rtTip.anchoredPosition = _finalPos;

        //還原回父物件
        transform.SetParent(_parentObj.transform);

        _finalPos.x = rtTip.anchoredPosition.x;
        _finalPos.y = rtTip.anchoredPosition.y;

        //若偏移後超出可視範圍則做調整
        if(rtTip.anchoredPosition.x - rtTip.rect.size.x < 0.0f)
        {
            _finalPos.x += addXPos;
        }
        if (rtTip.anchoredPosition.y + rtTip.rect.size.y > 0.0f)
        {
            _finalPos.y += addYPos;
        }

        rtTip.anchoredPosition = _finalPos;

        SetVisible(true);
    }
    
    private void _addNetworkEvent()
    {
        
    }

    private void _removeNetworkEvent()
    {
        
    }

    private void _addDelegate()
    { 
        
    }

    private void _removeDelegate()
    {
        
    }
    
    /// <summary>
    /// If no texture loads, the icon is hidden and an error is logged, so a texture from an earlier
    /// item is never left showing.
    /// </summary>
    private void _setIcon(string file)
    {
        Texture tex = GamePlayUtility.LoadIcon(GamePlayUtility.LoadIconType.Item, file) as Texture;
        if (tex)
        {
            IconPic.texture = tex;
            IconPic.gameObject.SetActive(true);
        }
        else
        {
            DebugHandler.LogError("Set Tip icon error!! the error object: " + IconPic.name);
            IconPic.gameObject.SetActive(false);
        }
    }

    private void Awake()
    {
        _addNetworkEvent();
        _addDelegate();
    }

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnDestroy()
    {
        _removeDelegate();
        _removeNetworkEvent();
    }
}
