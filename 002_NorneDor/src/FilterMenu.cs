using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The option menu of OfficerInventoryPanel, opened as the filter or the sort menu. The filter
/// menu has one toggle per OfficerInventoryPanel.FilterType bit (FilterToggles[i] is bit i, None
/// first); OK packs the toggles into the panel's filter (none on means None) and rebuilds its
/// list. The sort menu has one button per SortType (SortBtns[i] is SortType i). Either closes the
/// menu.
/// </summary>
public class FilterMenu : MonoBehaviour
{
    public GameObject FilterPart;
    public Toggle[] FilterToggles;
    public GameObject FilterOkBtn;

    public GameObject SortPart;
    public GameObject[] SortBtns;

    public GameObject CloseBtn;

    void Awake()
    {
        UGUIListener.Get(FilterOkBtn).onClick = OnClickFilterOk;
        for (int i = 0; i < SortBtns.Length; i++)
        {
            UGUIListener.Get(SortBtns[i]).onClick = OnClickSortBtn;
        }
        UGUIListener.Get(CloseBtn).onClick = OnClickCloseBtn;
    }

    void OnDestroy()
    {
        UGUIListener.Get(FilterOkBtn).onClick = null;
        for (int i = 0; i < SortBtns.Length; i++)
        {
            UGUIListener.Get(SortBtns[i]).onClick = null;
        }
        UGUIListener.Get(CloseBtn).onClick = null;
    }

    public void SetVisible(bool isVisible, OfficerInventoryPanel.OIOMenuType type)
    {
        gameObject.SetActive(isVisible);
        FilterPart.SetActive(isVisible && type == OfficerInventoryPanel.OIOMenuType.Filter);
        SortPart.SetActive(isVisible && type == OfficerInventoryPanel.OIOMenuType.Sort);
    }

    private void OnClickFilterOk(GameObject obj)
    {
        GamePlayUtility.BitFlagObject filter = new GamePlayUtility.BitFlagObject();
        for (int i = 0; i < FilterToggles.Length; i++)
        {
            filter.SetBitStatus(i, FilterToggles[i].isOn);
        }
        if (filter.BitFlagValue == 0)
        {
            filter.SetBitStatus((int)OfficerInventoryPanel.FilterType.None, true);
        }
        OfficerInventoryPanel panel = GetComponentInParent<OfficerInventoryPanel>();
        panel.SetFilter(filter.BitFlagValue);
        panel.FilterShowList();
        SetVisible(false, OfficerInventoryPanel.OIOMenuType.Filter);
    }

    private void OnClickSortBtn(GameObject obj)
    {
        int index = System.Array.IndexOf(SortBtns, obj);
        GetComponentInParent<OfficerInventoryPanel>().SortByType((OfficerInventoryPanel.SortType)index);
        SetVisible(false, OfficerInventoryPanel.OIOMenuType.Sort);
    }

    private void OnClickCloseBtn(GameObject obj)
    {
        SetVisible(false, OfficerInventoryPanel.OIOMenuType.Filter);
    }
}
