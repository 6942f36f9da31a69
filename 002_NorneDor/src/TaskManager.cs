/*
 * Builds and maintains the player's task list and the red reward prompt. Awake binds m_TaskList to
 * the shared list in Wars_Values.p_data, so every change here is visible through it. Start fills
 * that list from the achievement config, filtered by today's weekday, and asks the server for
 * progress. The AchieveList answer copies counters and states from Wars_Values.AchieveDic into the
 * tasks, then refreshes the prompt and any open task panel. Claim requests show a waiting box that
 * the reward answer or its error advances.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NorneDor;
using System;

public class TaskManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake. The signal-recovery callback rebuilds the list through it.
	/// </summary>
	public static TaskManager _ins;

	List<Task> m_TaskList;

	void Awake()
	{
		m_TaskList = Wars_Values.p_data.m_TaskList;
		_ins = this;
		AddNetWorkEvent();
		AddDelegate();
	}

	public GameObject RedPrompt;
	/// <summary>
	/// Shows the prompt only when some task is CompletedAndNotRewarded and the player is level 5 or
	/// higher. With an empty list or no such task, it stays hidden.
	/// </summary>
	public void CheckTasksIsRewarding()
	{
		RedPrompt.SetActive(false);

		int num = 0;

		for (int i = 0; i < m_TaskList.Count; i++)
		{
			if (m_TaskList[i].AchieveState == AchieveState.CompletedAndNotRewarded)
			{
				if (Wars_Values.p_data.p_level >= 5)
				{
					RedPrompt.SetActive(true);
				}

				break;
			}

			// num counts tasks checked without a match; reaching the list size means none
			// qualified.
			num++;
			if (num == m_TaskList.Count)
			{
				RedPrompt.SetActive(false);
			}
		}
	}

	void Start()
	{
		InitAchieveInfoList();
		CheckTasksIsRewarding();
	}

	void OnDestroy()
	{
		RemoveNetWorkEvent();
		RemoveDelegate();
	}

	void AddDelegate()
	{
		// A level change can cross the level 5 threshold, so the prompt is rechecked.
		Wars_Values.p_data.SetLevelChgCallback(_playerLevelChg);
	}

	void RemoveDelegate()
	{
		Wars_Values.p_data.RemoveLevelChgCallback(_playerLevelChg);
	}

	//等级发生改变时刷新任务提示
	void _playerLevelChg(int level)
	{
		CheckTasksIsRewarding();
	} 

	void AddNetWorkEvent()
	{
		EventClass.AddListener(SToCEventCode.AchieveList, _receiveAchieveInfoList);
		EventClass.AddErrorListener(SToCEventCode.AchieveList, _receiveAchieveInfoListError);
		NetManager.AddListener(SToCEventCode.GetAchieveAward, _receiveAchieveWard);
		NetManager.AddErrorListener(SToCEventCode.GetAchieveAward, _receiveAchieveRewardError);
		NetManager.AddSignalRecoverCallback(_requestTasknfoFromServer);
	}

	void RemoveNetWorkEvent()
	{
		EventClass.RemoveListener(SToCEventCode.AchieveList, _receiveAchieveInfoList);
		EventClass.RemoveErrorListener(SToCEventCode.AchieveList, _receiveAchieveInfoListError);
		NetManager.RemoveListener(SToCEventCode.GetAchieveAward, _receiveAchieveWard);
		NetManager.RemoveErrorListener(SToCEventCode.GetAchieveAward, _receiveAchieveRewardError);
		NetManager.RemoveSignalRecoverCallback(_requestTasknfoFromServer);
	}

	//请求 任务信息
	void _requestTasknfoFromServer()
	{
		//重置数据 加载任务集合
		Wars_Values.p_data.m_TaskList.Clear();
		// Clearing first is required because InitAchieveInfoList returns without doing anything
		// when the list is not empty.
		_ins.InitAchieveInfoList();
	}

	void _receiveAchieveInfoList(SessionData sd)
	{
		// The sync must come before the prompt checks, which read the updated states.
		SyncAchieveInfoList();
		CheckTasksIsRewarding();
		if (TasksPanel._ins != null)
		{
			TasksPanel._ins.CheckSpecTaskIsRewarding(AchieveType.Daily);
			TasksPanel._ins.CheckSpecTaskIsRewarding(AchieveType.Permanent);
		}
	}

	void _receiveAchieveInfoListError(SessionData sd)
	{

	}
	
	public void RequestAchieveInfoList()
	{
		try
		{
			MsgClass.Req_AchieveList req_data = new MsgClass.Req_AchieveList();
			NetManager.Send(req_data, CToSEventCode.AchieveList);
		}
		catch (Exception err)
		{
			throw err;
		}
	}
	
	public void InitAchieveInfoList()
	{
		// Tasks are created from config only when the list is empty, so repeated Start or recovery
		// calls don't add duplicates.
		if (m_TaskList.Count != 0)
		{
			return;
		}

		Dictionary<int, WarsAchieveCfg> dic = CfgMgr.Instance.GetUniqueDic<WarsAchieveCfg>(CfgType.WarsAchieve);

		foreach (KeyValuePair<int, WarsAchieveCfg> var in dic)
		{
			// CycleFlags 0 means the task shows every day. Otherwise it is skipped unless today's
			// weekday is set in the flags.
			if (var.Value.CycleFlags != 0)
			{
				if (ShowTask(var.Value.CycleFlags) == false)
				{
					continue;
				}
			}

			Task task = new Task();
			task.Id = var.Key;
			task.Name = var.Value.Name;
			task.Descr = var.Value.Descr;
			task.Detail = var.Value.Detail;
			task.Icon = var.Value.Icon;
			task.EventId = var.Value.Event;
			task.EventNum = var.Value.Num;
			task.EventCurrentNum = 0;

			// AchieveType 1 maps to Permanent and any other value to Daily.
			if (var.Value.AchieveType == 1)
			{
				task.AchieveType = AchieveType.Permanent;
			}
			else
			{
				task.AchieveType = AchieveType.Daily;
			}

			int gold, Medal, silver;

			List<ItemInfo> ItemInfoList = new List<ItemInfo>();
			// Currency amounts come back through out parameters. Only the item list becomes Reward
			// entries, and a null list adds none.
			ItemInfoList = ItemInfo.GetPackageItemAndMoneyInfo(var.Value.PackageID, out gold, out silver, out Medal);
			task.GoldNum = gold;
			task.SilverNum = silver;
			task.MedalNum = Medal;

			if (ItemInfoList!=null)
			{
				foreach (var item in ItemInfoList)
				{
					Reward r = new Reward();
					r.RewardName = item.ItemName;
					r.RewardIcon = item.IconID;
					r.RewardNum = item.Count;
					r.RewardDescr = item.Description;
					task.RewardList.Add(r);
				}
			}

			task.AchieveState = AchieveState.NotCompleted;
			task.PreCondition = var.Value.PreCondition;
			task.Weight = var.Value.Weight;

			m_TaskList.Add(task);
		}

		// Progress starts at 0 and NotCompleted locally; the server's answer to this request fills
		// in the real values.
		RequestAchieveInfoList();
	}
	
	bool ShowTask(int cycleFlags)
	{
		double time = MonoSingleton<TimeSystem>.Instance.GetServerTime();
		DateTime dt = GamePlayUtility.UnixTimeStampToSpecificDateTime(time);
		
		DayOfWeek today = dt.DayOfWeek;

		GamePlayUtility.BitFlagObject bitFlagObj = new GamePlayUtility.BitFlagObject(cycleFlags);

		// DayOfWeek runs from Sunday as 0 to Saturday as 6, and that value picks the flag index. A
		// flag set only at Monday's position shows the task only on Mondays.
		bool ret = bitFlagObj.GetBitStatus((int)today);

		return ret;
	}

	//sync
	void SyncAchieveInfoList()
	{
		// Tasks missing from AchieveDic keep their values, and status values outside 0 to 3 leave
		// the state unchanged. Each assignment fires the task's delegates.
		if (m_TaskList.Count == 0 || Wars_Values.AchieveDic.Count == 0)
		{
			return;
		}

		for (int i = 0; i < m_TaskList.Count; i++)
		{
			if (Wars_Values.AchieveDic.ContainsKey(m_TaskList[i].Id))
			{
				m_TaskList[i].EventCurrentNum = Wars_Values.AchieveDic[m_TaskList[i].Id].counter;
				m_TaskList[i].EventNum = Wars_Values.AchieveDic[m_TaskList[i].Id].count;

				int tempr = Wars_Values.AchieveDic[m_TaskList[i].Id].status;
				switch (tempr)
				{
					case 0:m_TaskList[i].AchieveState = AchieveState.NotCompleted;
						break;
					case 1:m_TaskList[i].AchieveState = AchieveState.CompletedAndNoReward;
						break;
					case 2:m_TaskList[i].AchieveState = AchieveState.CompletedAndNotRewarded;
						break;
					case 3:m_TaskList[i].AchieveState = AchieveState.Rewarded;
						break;
				}
			}
		}
	}

	public Task GetSpecTask(TaskType curTaskType)
	{
		// The TaskType value is the task ID. The method returns null when no task has that ID.
		int taskID = (int)curTaskType;
		Task retTask = m_TaskList.Find(t => { return t.Id == taskID; });
		return retTask;
	}

	public void RequestAchieveWard(int taskID)
	{
		// The waiting box opened here is advanced by both _receiveAchieveWard and
		// _receiveAchieveRewardError.
		Singleton<CommonFunc>.Instance.ShowSendMsgBox(MessageBoxType.RequestTaskAwardWaiting);
		try
		{
			MsgClass.Req_GetAchieveAward req_data = new MsgClass.Req_GetAchieveAward();
			req_data.id = taskID;
			NetManager.Send(req_data, CToSEventCode.GetAchieveAward);
		}
		catch (Exception err)
		{
			throw err;
		}
	}

	void _receiveAchieveWard(SessionData sd)
	{
		MsgClass.Ans_GetAchieveAward ansData = sd.getData<MsgClass.Ans_GetAchieveAward>();
		// A reward answer for an unknown ID still advances the waiting box without touching any
		// task.
		Task t = m_TaskList.Find(p => { return p.Id == ansData.id; });
		if (t != null)
		{
			t.AchieveState = AchieveState.Rewarded;
		}
		MessageBox.GotoNext(MessageBoxType.RequestTaskAwardWaiting);
	}

	void _receiveAchieveRewardError(SessionData sd)
	{
		MessageBox.GotoNext(MessageBoxType.RequestTaskAwardWaiting);
	}

	//返回下次任务重置的时间(自UTC 1970年1月1日0点0分0秒起的秒数)
    public static double ComputeResetTime()
    {
        long hour, min, second;
        double time = MonoSingleton<TimeSystem>.Instance.GetServerTime();
        DateTime dt = GamePlayUtility.UnixTimeStampToSpecificDateTime(time);
        hour = dt.Hour;
        min = dt.Minute;
        second = dt.Second;

        // Example: a converted time of 18:30:00 gives 66600 seconds since midnight, so the reset
        // comes 19800 seconds after the current server time. At exactly midnight, it is a full day
        // ahead.
        long leftSeconds = hour * 60 * 60 + min * 60 + second;
        long oneday = 24 * 60 * 60;
        long taskResetTime = oneday - leftSeconds;

        double retTime = time + taskResetTime;
        return retTime;
    }


    public List<Task> GetTaskList()
	{
		return m_TaskList;
	}

	void OnDisable()//当该脚本对应UI节点被设置为未激活状态时自动调用该函数
	{
		// Also hides the TasksPanel UI whenever this component is disabled.
		UIManager.ins.SetUIVisible<TasksPanel>("TasksPanel", false);
	}
}
