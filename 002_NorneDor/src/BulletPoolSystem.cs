/*
 * Pools bullet objects by string id so they are reused rather than recreated. The first request
 * for an id loads a template through the asset bundle handler and keeps it inactive in
 * _cloneBullet. Copies are instantiated from that template whenever the id's list is empty.
 * Requests take the list's first entry, and returned bullets are appended to it. A static
 * singleton, created hidden on demand, backs the static RequestBullet and ReturnBulletToPool
 * calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletPoolSystem : MonoBehaviour
{

    public static BulletPoolSystem Pool;    //单例对象
    /// <summary>
    /// Inactive templates per id, loaded once and used as the source for every instantiated copy.
    /// </summary>
    public Dictionary<string, Wars_BulletsControl> _cloneBullet;
    private Dictionary<string, List<Wars_BulletsControl>> _bulletPool;  //可重用子弹池
    /// <summary>
    /// Counts instantiated copies, not bullets currently in use.
    /// </summary>
    public int counter = 0; //测试用的数目清点

    void Awake()
    {
        if (Pool == null)
            Pool = this;

        if (_cloneBullet == null)
            _cloneBullet = new Dictionary<string, Wars_BulletsControl>();

        if (_bulletPool == null)
            _bulletPool = new Dictionary<string, List<Wars_BulletsControl>>();
    }

    void OnDestroy()
    {
        _cloneBullet.Clear();

        if (_bulletPool != null)
            _bulletPool.Clear();

        Pool = null;
    }

    #region 静态方法
    static void CheckPoolExist()
    {
        if (Pool == null)
        {
            Pool = new GameObject("BulletPool").AddComponent<BulletPoolSystem>();
            Pool.gameObject.hideFlags = HideFlags.HideAndDontSave;
        }
    }

    public static Wars_BulletsControl RequestBullet(string id)
    {
        CheckPoolExist();
        return Pool.GetBullet(id);
    }
    #endregion

    public Wars_BulletsControl GetBullet(string id)
    {
        // Only the empty string is turned away here.
        if (id == string.Empty)
            return null;

        List<Wars_BulletsControl> tempBullets = null;
        Wars_BulletsControl newObj = null;

        //创建并假设池字典中存在键
        if (!_bulletPool.ContainsKey(id))
        {
            if (!_cloneBullet.ContainsKey(id))
            {
                // 第一次Instantiate子弹
                Wars_BulletsControl bulletContl = (Wars_Values.ab_handler.LoadObject(LoadAssetType.objects, id, false) as GameObject).GetComponent<Wars_BulletsControl>();
                bulletContl.gameObject.SetActive((false));
                _cloneBullet.Add(id, bulletContl);
            }

            newObj = (Wars_BulletsControl)MonoBehaviour.Instantiate(_cloneBullet[id]);
            newObj.SetReuseID(id);
            newObj.gameObject.SetActive(false);
            counter++;

            _bulletPool.Add(id, new List<Wars_BulletsControl>());

            tempBullets = _bulletPool[id];
            tempBullets.Add(newObj);
        }
        else
        {
            //获取键的列表值项目
            tempBullets = _bulletPool[id];

            //若列表只有0个项目, new一个新项目
            if (tempBullets.Count == 0)
            {
                // The copy is made from _cloneBullet[id], so this path needs the id's template to
                // have been loaded already.
                newObj = (Wars_BulletsControl)MonoBehaviour.Instantiate(_cloneBullet[id]);
                newObj.SetReuseID(id);
                tempBullets.Add(newObj);
                counter++;
            }
        }

        // The front entry leaves the pool and is detached from the pool object before being handed
        // out; its active state is left unchanged.
        Wars_BulletsControl obj = tempBullets[0];
        tempBullets.RemoveAt(0);
        obj.transform.parent = null;
        return obj;
    }

    /// <summary>
    /// 回收子弹
    /// </summary>
    public static void ReturnBulletToPool(string id, Wars_BulletsControl bullet)
    {
        // A return for an id with no list yet creates that list. The bullet is parented under the
        // pool object and deactivated until it is requested again.
        CheckPoolExist();

        List<Wars_BulletsControl> tempBullets = null;


        if (!Pool._bulletPool.ContainsKey(id))
        {
            Pool._bulletPool.Add(id, new List<Wars_BulletsControl>());
            tempBullets = Pool._bulletPool[id];
        }
        else
        {
            tempBullets = Pool._bulletPool[id];
        }
        bullet.transform.parent = Pool.transform;
        bullet.gameObject.SetActive(false);

        tempBullets.Add(bullet);
    }
}
