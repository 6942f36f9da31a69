using UnityEngine;
using UnityEngine.UI;
using NorneDor;

/// <summary>
/// One slot of InventoryPanel's page: the item's icon and count (a count of 1 is not written, as
/// ItemDescription does). A slot without an item (ItemID 0 or a count of 0 or less) shows nothing.
/// Clicking a slot with an item selects it (the panel's SelectEffect moves onto the slot, which
/// GetSelectedSlotID reads) and opens its description.
/// </summary>
public class IconBody : MonoBehaviour
{
    public RawImage Icon;
    public Text CountText;

    private int m_SlotID = -1;
    private ItemInfo m_ItemInfo;

    void Awake()
    {
        UGUIListener.Get(gameObject).onClick = OnClickIcon;
    }

    void OnDestroy()
    {
        UGUIListener.Get(gameObject).onClick = null;
    }

    public void SetItem(int slotID, ItemInfo info)
    {
        m_SlotID = slotID;
        m_ItemInfo = info;
        if (IsEmpty)
        {
            Icon.gameObject.SetActive(false);
            CountText.text = string.Empty;
            return;
        }
        Icon.texture = GamePlayUtility.LoadIcon(GamePlayUtility.LoadIconType.Item, info.IconID) as Texture;
        Icon.gameObject.SetActive(true);
        CountText.text = (info.Count > 1) ? info.Count.ToString() : string.Empty;
    }

    public int GetSlotID()
    {
        return m_SlotID;
    }

    private bool IsEmpty
    {
        get { return m_ItemInfo == null || m_ItemInfo.ItemID <= 0 || m_ItemInfo.Count <= 0; }
    }

    private void OnClickIcon(GameObject obj)
    {
        if (IsEmpty)
        {
            return;
        }
        InventoryPanel panel = GetComponentInParent<InventoryPanel>();
        panel.SelectEffect.transform.SetParent(transform, false);
        panel.SelectEffect.SetActive(true);

        ItemDescription description = panel.GetDescriptionUI();
        description.SetDescription(m_ItemInfo.IconID, m_ItemInfo.ItemName, m_ItemInfo.Count, m_ItemInfo.Description, m_ItemInfo.StoryDesc, m_ItemInfo.Usable, m_ItemInfo.ExpireTimestamp);
        description.SetDescriptionOwner(gameObject);
        panel.SetDescriptionVisible(true);
    }
}
