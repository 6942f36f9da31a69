/*
 * Pools hit-effect instances, keyed first by HitParticleHitType and then by a class name string
 * that is also the asset name loaded from the effects bundle. GetParticle creates the singleton on
 * demand and passes the request to Get. Get reuses an idle instance when one exists; otherwise it
 * finds the prefab, loading it once through _loadParticleResource, and makes a new copy.
 * ReturnToPool puts an instance back into the idle list for its type and name and deactivates it.
 * Get creates that list before the first instance of the pair is made, so Get must come first.
 */
using System.Collections.Generic;
using UnityEngine;

public class HitParticlePoolSystem : MonoBehaviour
{
    public enum HitParticleHitType
    {
        None,
        Ship,
        Sea
    }

    public static HitParticlePoolSystem ins;

    /// <summary>
    /// Scratch fields that Get reuses on every call; nothing in them matters from one call to the
    /// next.
    /// </summary>
    private Wars_HitParticles returnParticle;
    private Wars_HitParticles particlePrefab;
    private Dictionary<string, Wars_HitParticles> classDic;

    /// <summary>
    /// Prefab component for each type and class name, filled on the first successful Get for that
    /// pair.
    /// </summary>
    private Dictionary<HitParticleHitType, Dictionary<string, Wars_HitParticles>> m_HitParticleTypes = new Dictionary<HitParticleHitType, Dictionary<string, Wars_HitParticles>>();

    /// <summary>
    /// Idle, deactivated instances for each type and class name; only returned instances are held
    /// here, and handed-out ones are not tracked.
    /// </summary>
    private Dictionary<HitParticleHitType, Dictionary<string, List<Wars_HitParticles>>> m_CacheInfoDic = new Dictionary<HitParticleHitType, Dictionary<string, List<Wars_HitParticles>>>();

    /// <summary>
    /// Loaded assets keyed by file name alone, so types that share a class name share one load.
    /// </summary>
    private Dictionary<string, object> _particleResourceCache = new Dictionary<string, object>();

    void Awake()
    {
        // Only the first instance claims the static slot; a later one leaves ins pointing at the
        // earlier one.
        if (ins == null)
        {
            ins = this;
        }
    }

    void OnDestroy()
    {
        m_HitParticleTypes.Clear();
        m_HitParticleTypes = null;
        m_CacheInfoDic.Clear();
        m_CacheInfoDic = null;
        _particleResourceCache.Clear();

        ins = null;
    }

    public static Wars_HitParticles GetParticle(HitParticleHitType type, string index)
    {

        if (ins == null)
        {
            // Makes a host GameObject with this component when none exists, so callers need no
            // scene setup.
            ins = new GameObject("HitParticlePoolSystem").AddComponent<HitParticlePoolSystem>();
        }
        return ins.Get(type, index);
    }

    Wars_HitParticles Get(HitParticleHitType type, string className)
    {
        if (className.Equals(string.Empty))
        {
            DebugHandler.LogError("错误:HitParticlePoolSystem.Get中className为空字符串");
            return null;
        }

        //缓存中有闲置的这种类型的粒子,那么直接从缓存中拿一个buff的信息实例
        if (m_CacheInfoDic.ContainsKey(type) && m_CacheInfoDic[type].ContainsKey(className) && m_CacheInfoDic[type][className] != null && m_CacheInfoDic[type][className].Count > 0)
        {
            // Takes the oldest idle instance from the front of the list and stamps it again with
            // the type and name that ReturnToPool cleared, so the caller can hand it back later.
            returnParticle = m_CacheInfoDic[type][className][0];
            m_CacheInfoDic[type][className].RemoveAt(0);
            returnParticle.type = type;
            returnParticle.particleClass = className;
            returnParticle.gameObject.SetActive(true);
            return returnParticle;
        }

        // When the load fails nothing is added for the type, so the next call for that pair tries
        // the load again.
        if (!m_HitParticleTypes.ContainsKey(type))
        {
            classDic = new Dictionary<string, Wars_HitParticles>();
            // _loadParticleResource caches the object even if it has no Wars_HitParticles
            // component, so such an asset fails here on every call without being reloaded.
            GameObject loadedObject = _loadParticleResource(className) as GameObject;
            particlePrefab = loadedObject != null ? loadedObject.GetComponent<Wars_HitParticles>() : null;
            if (particlePrefab == null)
            {
                DebugHandler.LogError("错误:Bundle的effects中找不到" + className + "这项,或该GameObject无Wars_HitParticles组件!");
                return null;
            }
            classDic.Add(className, particlePrefab);
            m_HitParticleTypes.Add(type, classDic);
        }
        else if (!m_HitParticleTypes[type].ContainsKey(className))
        {
            GameObject loadedObject = _loadParticleResource(className) as GameObject;
            particlePrefab = loadedObject != null ? loadedObject.GetComponent<Wars_HitParticles>() : null;
            if (particlePrefab == null)
            {
                DebugHandler.LogError("错误:Bundle的effects中找不到" + className + "这项,或该GameObject无Wars_HitParticles组件!");
                return null;
            }
            m_HitParticleTypes[type].Add(className, particlePrefab);
        }
        else
        {
            particlePrefab = m_HitParticleTypes[type][className];
        }

        // Creating the empty idle list here lets ReturnToPool index
        // m_CacheInfoDic[type][className] directly.
        if (!m_CacheInfoDic.ContainsKey(type))
        {
            Dictionary<string, List<Wars_HitParticles>> tempCacheInfoDic = new Dictionary<string, List<Wars_HitParticles>>();
            m_CacheInfoDic.Add(type, tempCacheInfoDic);
        }

        if (!m_CacheInfoDic[type].ContainsKey(className))
        {
            List<Wars_HitParticles> tempCacheInfoList = new List<Wars_HitParticles>();
            m_CacheInfoDic[type].Add(className, tempCacheInfoList);
        }

        // A new copy is made only when no idle instance exists, so each pool grows to the largest
        // number of that effect in use at one time.
        returnParticle = Instantiate(particlePrefab) as Wars_HitParticles;
        returnParticle.type = type;
        returnParticle.particleClass = className;
        returnParticle.gameObject.SetActive(true);

        return returnParticle;
    }

    object _loadParticleResource(string fileName)
    {
        object o = null;
        // A failed load returns null before anything is cached, so it is tried again on the next
        // request.
        if (!_particleResourceCache.ContainsKey(fileName))
        {
            o = Wars_Values.ab_handler.LoadObject(LoadAssetType.effects, fileName, false);
            if (o == null)
            {
                DebugHandler.LogError("Load particle Is Error: " + fileName);
                return null;
            }
            _particleResourceCache.Add(fileName, o);
            return o;
        }
        else
        {
            return _particleResourceCache[fileName];
        }
    }

    public void ReturnToPool(HitParticleHitType type, string particleClass, Wars_HitParticles particleData)
    {
        // Clears type and name so a pooled instance carries none until Get stamps it again; the
        // parameters, not the instance's fields, choose the list it joins.
        particleData.type = HitParticleHitType.None;
        particleData.particleClass = string.Empty;
        m_CacheInfoDic[type][particleClass].Add(particleData);
        particleData.gameObject.SetActive(false);
    }
}
