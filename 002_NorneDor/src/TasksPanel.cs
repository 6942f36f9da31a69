using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The task window of the right bar. It lists the tasks of one kind (daily or permanent) from the
/// player's task list, ordered by weight; a task whose prerequisite task is not rewarded yet is left
/// out. A finished task's claim button asks TaskManager for its reward. Each kind's tab has a red
/// marker while one of its tasks waits to be claimed. Daily tasks are rebuilt once their reset time
/// has passed.
/// Each row is a copy of TaskItemPrototype with the children "Name", "Descr" and "Progress" (Text),
/// "GetBtn" (the claim button) and "Rewarded" (the claimed mark).
/// </summary>
public class TasksPanel : BaseUIClass
{
    public static TasksPanel _ins;

    public GameObject DailyBtn;
    public GameObject PermanentBtn;
    public GameObject DailyRedPrompt;
    public GameObject PermanentRedPrompt;
    public GameObject TaskItemPrototype;

    private AchieveType _showType = AchieveType.Daily;
    private List<GameObject> _itemList = new List<GameObject>();
    private List<Task> _showTaskList = new List<Task>();

    void Awake()
    {
        _ins = this;
        TaskItemPrototype.SetActive(false);
        UGUIListener.Get(DailyBtn).onClick = _onDailyClick;
        UGUIListener.Get(PermanentBtn).onClick = _onPermanentClick;
    }

    void OnDestroy()
    {
        UGUIListener.Get(DailyBtn).onClick = null;
        UGUIListener.Get(PermanentBtn).onClick = null;
        for (int i = 0; i < _showTaskList.Count; i++)
        {
            _showTaskList[i].updateTaskProgressEvent = null;
            _showTaskList[i].updateTaskStateEcent = null;
        }
        if (_ins == this)
        {
            _ins = null;
        }
    }

    public override void SetVisible(bool isVisible)
    {
        gameObject.SetActive(isVisible);
        if (isVisible)
        {
            UIManager.ins.GetCompByName<ReturnPanel>("ReturnPanel").SetOpenTypeAndOpen(ReturnPanel.OpenPanelType.Tasks, this);
            _checkTaskReset();
            _updateList();
            CheckSpecTaskIsRewarding(AchieveType.Daily);
            CheckSpecTaskIsRewarding(AchieveType.Permanent);
        }
    }

    /// <summary>
    /// Shows the red marker of the kind's tab while a task of that kind waits to be claimed.
    /// </summary>
    public void CheckSpecTaskIsRewarding(AchieveType type)
    {
        bool isRewarding = Wars_Values.p_data.m_TaskList.Exists(t => t.AchieveType == type && t.AchieveState == AchieveState.CompletedAndNotRewarded);
        if (type == AchieveType.Daily)
        {
            DailyRedPrompt.SetActive(isRewarding);
        }
        else
        {
            PermanentRedPrompt.SetActive(isRewarding);
        }
    }

    /// <summary>
    /// Past the reset time the task list is built again from config and the server asked for the
    /// progress; the next reset time is then set.
    /// </summary>
    void _checkTaskReset()
    {
        double now = MonoSingleton<TimeSystem>.Instance.GetServerTime();
        if (now < Wars_Values.p_data.TaskResetTime)
        {
            return;
        }
        // No reset time yet means the list was built at start.
        if (Wars_Values.p_data.TaskResetTime > 0 && TaskManager._ins != null)
        {
            Wars_Values.p_data.m_TaskList.Clear();
            TaskManager._ins.InitAchieveInfoList();
        }
        Wars_Values.p_data.TaskResetTime = TaskManager.ComputeResetTime();
    }

    void _updateList()
    {
        for (int i = 0; i < _showTaskList.Count; i++)
        {
            _showTaskList[i].updateTaskProgressEvent = null;
            _showTaskList[i].updateTaskStateEcent = null;
        }
        _showTaskList.Clear();

        List<Task> taskList = Wars_Values.p_data.m_TaskList;
        for (int i = 0; i < taskList.Count; i++)
        {
            Task task = taskList[i];
            if (task.AchieveType != _showType)
            {
                continue;
            }
            // A task waits for its prerequisite task to be rewarded.
            if (task.PreCondition > 0)
            {
                Task preTask = taskList.Find(t => t.Id == task.PreCondition);
                if (preTask != null && preTask.AchieveState != AchieveState.Rewarded)
                {
                    continue;
                }
            }
            _showTaskList.Add(task);
        }
        _showTaskList.Sort((x, y) => x.Weight.CompareTo(y.Weight));

        for (int i = _itemList.Count; i < _showTaskList.Count; i++)
        {
            GameObject item = Instantiate(TaskItemPrototype) as GameObject;
            item.transform.SetParent(TaskItemPrototype.transform.parent);
            item.transform.localScale = TaskItemPrototype.transform.localScale;
            UGUIListener.Get(item.transform.Find("GetBtn").gameObject).onClick = _onGetRewardClick;
            _itemList.Add(item);
        }

        for (int i = 0; i < _itemList.Count; i++)
        {
            if (i < _showTaskList.Count)
            {
                _itemList[i].SetActive(true);
                _updateItem(i);
                _showTaskList[i].updateTaskProgressEvent = _onTaskChanged;
                _showTaskList[i].updateTaskStateEcent = _onTaskChanged;
            }
            else
            {
                _itemList[i].SetActive(false);
            }
        }
    }

    void _updateItem(int index)
    {
        Task task = _showTaskList[index];
        Transform item = _itemList[index].transform;

        item.Find("Name").GetComponent<Text>().text = task.Name;
        item.Find("Descr").GetComponent<Text>().text = task.Descr;
        item.Find("Progress").GetComponent<Text>().text = task.EventCurrentNum + "/" + task.EventNum;

        GameObject getBtn = item.Find("GetBtn").gameObject;
        getBtn.SetActive(task.AchieveState == AchieveState.CompletedAndNotRewarded);
        UIContext.Attach(getBtn, task.Id);
        item.Find("Rewarded").gameObject.SetActive(task.AchieveState == AchieveState.Rewarded);
    }

    /// <summary>
    /// A change of a shown task may also show or hide the tasks that wait for it.
    /// </summary>
    void _onTaskChanged()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        _updateList();
        CheckSpecTaskIsRewarding(AchieveType.Daily);
        CheckSpecTaskIsRewarding(AchieveType.Permanent);
    }

    void _onGetRewardClick(GameObject obj)
    {
        int taskID = UIContext.Get<int>(obj);
        Task task = Wars_Values.p_data.m_TaskList.Find(t => t.Id == taskID);
        // Only a finished task that has not been claimed can be claimed.
        if (task == null || task.AchieveState != AchieveState.CompletedAndNotRewarded)
        {
            return;
        }
        TaskManager._ins.RequestAchieveWard(taskID);
    }

    void _onDailyClick(GameObject obj)
    {
        _showType = AchieveType.Daily;
        _updateList();
    }

    void _onPermanentClick(GameObject obj)
    {
        _showType = AchieveType.Permanent;
        _updateList();
    }
}
