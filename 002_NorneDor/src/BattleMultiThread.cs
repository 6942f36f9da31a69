/*
 * Runs registered battle calculations off the main thread. A hidden singleton component is created
 * on the first registration. Each FixedUpdate it drops handlers whose Unity object owner has been
 * destroyed, then queues one thread-pool work item that invokes the whole delegate chain.
 */
using UnityEngine;
using System.Threading;

public class BattleMultiThread : MonoBehaviour {

    //output
    public delegate void MultiThreadCalculate();
    public MultiThreadCalculate OnMultiThreadCalculate;

    private static BattleMultiThread BattleMT;      //MT = Multi-Thread

    void Awake()
    {

    }

    void OnDestroy()
    {
        OnMultiThreadCalculate = null;
    }

    //Check Battle Multi-Thread
    private static void CheckBattleMT()
    {
        if (BattleMT == null)
        {
            BattleMT = new GameObject("Multi-Thread System").AddComponent<BattleMultiThread>();
            // HideAndDontSave keeps the created object out of the hierarchy and out of saved
            // scenes.
            BattleMT.gameObject.hideFlags = HideFlags.HideAndDontSave;
        }
    }

    //Calculate frame
    void FixedUpdate()
    {
        if (OnMultiThreadCalculate != null)
            foreach (System.Delegate d in OnMultiThreadCalculate.GetInvocationList())
                if (d.Target is UnityEngine.Object && (UnityEngine.Object)d.Target == null)
                    OnMultiThreadCalculate -= (MultiThreadCalculate)d;
        // A work item is queued every fixed step, whether or not any handlers are registered.
        ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadUpdate));
    }

    void ThreadUpdate(System.Object i)
    {
        //Call other class events
        if (OnMultiThreadCalculate != null)
            OnMultiThreadCalculate();
    }

    //Regist a new event : shoot bullet, bullets hit, ... etc
    public static void RegistMultiThreadFunction(MultiThreadCalculate api)
    {
        CheckBattleMT();
        BattleMT.OnMultiThreadCalculate += api;
    }
}
