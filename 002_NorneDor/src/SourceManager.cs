/*
 * Plays game audio through one manager reached by the lazily created _instance singleton. It
 * offers a 2D one-shot queue that Update drains one clip per frame, a looping music source,
 * looping environment sources, up to 100 looping controlled sounds addressed by integer handles,
 * and pooled 3D source prefabs placed in the world. Clips and prefabs are loaded by file name
 * through LoadAudioResource, which caches each non-null load. Pooled 3D objects leave SourceObjDic
 * in GetSourceObjFromPool and come back through ReturnToSourcePool, counted by _nowBufferCount.
 * The scene change event destroys the idle pool, empties the cache and stops environment and
 * controlled sounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//! @class   SourceManager 
//! @brief  音效管理員 播放定位音效與背景音樂
//! @note   背景音樂是循環	3D定位音效是多個殘象
public class SourceManager : MonoBehaviour {
    /// <summary>
    /// Pool size above which ReturnToSourcePool trims, and also the number of controlled-sound
    /// handles, 0 to 99, that Awake queues.
    /// </summary>
    private const int _maxBufferSize = 100;
    /// <summary>
    /// Raised by InitSourceObjPool and ReturnToSourcePool, and lowered by a pool reuse, by Remove
    /// and by each trim; a fresh instance made on a pool miss is not counted until it is returned.
    /// </summary>
    private int _nowBufferCount; //目前buffer中的數量

    /// <summary>
    /// Backing field for _instance, set by the first SourceManager whose Awake runs.
    /// </summary>
    private static SourceManager Ins = null;
    private AudioSource _bgmSource;
    private AudioSource _soundSource;

    /// <summary>
    /// Holds both AudioClips and 3D source prefabs as object, because callers cast the result of
    /// LoadAudioResource to either type.
    /// </summary>
    private Dictionary<string, object> AudioClipCache = new Dictionary<string, object>(); //! 音檔緩存 
    private List<AudioSource> _envSoundSourceList = new List<AudioSource>();//! 循環環境音效Source
    private Dictionary<int, AudioSource> _controlledSoundDic = new Dictionary<int, AudioSource>();//! 可控音效Source
    /// <summary>
    /// Free handles, filled with 0 to 99 by Awake, taken by PlayControlledSound and put back at the
    /// tail when a sound stops.
    /// </summary>
    private Queue<int> _controlledSoundIdxQueue = new Queue<int>();
    private Dictionary<string, List<GameObject>> SourceObjDic = new Dictionary<string, List<GameObject>>(); //<filename, obj>
    /// <summary>
    /// Reusable key snapshots, so that entries can be removed or cleared while the keys are walked
    /// without changing the collection being enumerated.
    /// </summary>
    private List<string> _dicStrKeysList = new List<string>();
    private List<int> _dicIntKeysList = new List<int>();

    /// <summary>
    /// Drained one clip per frame by Update, so three clips queued at once start over three frames.
    /// </summary>
    private Queue<AudioClip> m_WaitAudioClipList = new Queue<AudioClip>();  //! 等待播放的EffectClipList

    /// <summary>
    /// On first access this creates a _AudioMgr GameObject; AddComponent runs Awake at once, which
    /// sets Ins, and DontDestroyOnLoad keeps the manager and its child pool across scene loads.
    /// </summary>
    public static SourceManager _instance
    {
        get
        {
            if (Ins == null)
            {
                GameObject go = new GameObject("_AudioMgr");
                if (go == null)
                {
                    Debug.LogError("add  _AudioMgr Filed");
                    return null;
                }
                Ins = go.AddComponent<SourceManager>();
                go.transform.localPosition = Vector3.zero;
                go.transform.localEulerAngles = Vector3.zero;
                go.transform.localScale = Vector3.one;
                DontDestroyOnLoad(go);
            }
            return Ins;
        }
    }

    private void Awake()
    {
        if (Ins == null)
        {
            Ins = this;
        }

        // Both sources loop, but looping does not affect PlayOneShot clips, which play once.
        if(_bgmSource == null)
        {
            _bgmSource = gameObject.AddComponent<AudioSource>();
            _bgmSource.loop = true;
        }

        if(_soundSource == null)
        {
            _soundSource = gameObject.AddComponent<AudioSource>();
            _soundSource.loop = true;
        }

        for (int i = 0; i < _maxBufferSize; i++)
        {
            _controlledSoundIdxQueue.Enqueue(i);
        }

        // Unsubscribed in OnDestroy so the static event stops calling into a destroyed manager.
        EventClass.OnChangeScene += ChangeSceneAfter;
    }

    private void Update()
    {
        if (m_WaitAudioClipList != null && m_WaitAudioClipList.Count > 0) {
            AudioClip clip = m_WaitAudioClipList.Dequeue();
            // A clip dequeued while _soundSource is muted, or a null queued after a failed load,
            // is dropped rather than kept for later.
            if (clip != null && !_soundSource.mute)
            {
                _soundSource.PlayOneShot(clip);
                // NFLAudio set to 1 means full volume; any other value, including the 0 that
                // GetInt returns for a missing key, silences the source.
                int soundOnOff = PlayerPrefs.GetInt("NFLAudio");
                _soundSource.volume = soundOnOff == 1 ? 1f : 0f;
            }
        }
    }

	private void OnDestroy()
	{
        DestroySourceObjs();

        EventClass.OnChangeScene -= ChangeSceneAfter;
    }

    void AddClipInList(AudioClip Au) {
        if (m_WaitAudioClipList == null || Au == null)
            return;
        m_WaitAudioClipList.Enqueue(Au);
    }

    private void DestroySourceObjs() {
        // Reaches only children, which are the pooled 3D objects; environment and controlled sound
        // objects live at the scene root.
        foreach (Transform t in transform) {
            if(t != null) {
                Destroy(t.gameObject);
            }
        }
    }
    //初始化一個源物件，給物件池使用
    public void InitSourceObjPool(string filename) {
        if (!string.IsNullOrEmpty(filename) && !SourceObjDic.ContainsKey(filename))
        {
            //增加一個源物件
            List<GameObject> gameObjList = new List<GameObject>();
            // Loads through Wars_Values.LoadObject directly, so this prefab does not enter
            // AudioClipCache.
            GameObject eff = (GameObject)Instantiate(Wars_Values.LoadObject(LoadAssetType.sound, filename) as GameObject);
            eff.SetActive(false);
            SourceCtrl source = eff.GetComponent<SourceCtrl>();
            // A SourceCtrl added here starts disabled; one already on the prefab keeps its own
            // state until the object is returned to the pool.
            if (source == null) {
                eff.AddComponent<SourceCtrl>();
                eff.GetComponent<SourceCtrl>().enabled = false;
            }
            eff.transform.parent = transform;
            eff.transform.localPosition = Vector3.zero; 
            eff.transform.localRotation = Quaternion.Euler(Vector3.zero);
            eff.transform.localScale = Vector3.one;
            gameObjList.Add(eff);
            SourceObjDic.Add(filename, gameObjList);
            _nowBufferCount++;
        }
    }
    //播放3D定位音效
    public void Play3DSound(string fileName, Vector3 pos, Vector3 dir)
    {
        // May be an idle pooled object or a fresh instance; either way it stays out of
        // SourceObjDic until ReturnToSourcePool is called with it.
        GameObject sourceObj = GetSourceObjFromPool(fileName); 
        if (sourceObj != null)
        {
            sourceObj.SetActive(true);
            SourceCtrl source = sourceObj.GetComponent<SourceCtrl>();
            source.SetSoundName(fileName);
            source.enabled = true;
            sourceObj.transform.position = pos;
            sourceObj.transform.forward = dir;
            AudioSource audio = sourceObj.GetComponent<AudioSource>();
            // An object that is already playing is not restarted and keeps its current volume.
            if (!audio.isPlaying) {
                audio.Play();
                int soundOnOff = PlayerPrefs.GetInt("NFLAudio");
                if (soundOnOff == 1)
                    audio.volume = 1f;
                else
                    audio.volume = 0f;
            }
        }
    }
    //! Sounds 2D 等待播放 
    public void Play2DSound(string fileName) {
        //播放2D音效
        m_WaitAudioClipList.Enqueue(LoadAudioResource(fileName) as AudioClip);
    }
    //! 播放環境音效 會循環播放 背景音樂建議也使用此方式
    public void PlayEnvironmentSound(string fileName)
    {
        //讀取音檔，並建立一個AudioSource播放
        AudioClip clip = LoadAudioResource(fileName) as AudioClip;
        if (clip == null) return;
        // Created at the scene root, not under the manager, so StopEnvSound or a scene unload is
        // what removes it.
        GameObject go = new GameObject(fileName);
        AudioSource audio = go.AddComponent<AudioSource>();
        // A spatialBlend of 0 makes the source fully 2D, so its position does not change how loud
        // it is.
        audio.spatialBlend = 0f;
        audio.clip = clip;
        audio.loop = true;
        audio.Play();
        int soundOnOff = PlayerPrefs.GetInt("NFLAudio");
        if (soundOnOff == 1)
            audio.volume = 1f;
        else
            audio.volume = 0f;
        // Tracked so SetEnvSoundVolume and StopEnvSound can reach it; the caller gets no per-sound
        // handle.
        _envSoundSourceList.Add(audio);
    }
    //! 播放可控音效 會循環播放 背景音樂建議也使用此方式
    public int PlayControlledSound(string fileName)
    {
        //讀取音檔，並建立一個AudioSource播放
        AudioClip clip = LoadAudioResource(fileName) as AudioClip;
        // Returns -1 on a failed load or when all 100 handles are taken; StopControlledSound
        // ignores -1 because no entry has that key.
        if (clip == null) return -1;
        if(_controlledSoundIdxQueue.Count <= 0)
        {
            Debug.LogError("The controlled sounds are over 100!! pass the sound: " + fileName);
            return -1;
        }
        GameObject go = new GameObject(fileName);
        AudioSource audio = go.AddComponent<AudioSource>();
        audio.spatialBlend = 0f;
        // Handles come out in FIFO order: starting from 0..99, two calls return 0 and 1, and
        // stopping 0 puts it behind 99, so the next call returns 2.
        int index = _controlledSoundIdxQueue.Dequeue();
        audio.clip = clip;
        audio.loop = true;
        audio.Play();
        int soundOnOff = PlayerPrefs.GetInt("NFLAudio");
        if (soundOnOff == 1)
            audio.volume = 1f;
        else
            audio.volume = 0f;
        _controlledSoundDic.Add(index, audio);
        return index;
    }
    //! 播放音樂
    public void PlayBgm(string fileName)
    {
        // If the new file fails to load, the clip is set to null and the music stays stopped.
        StopBgm();
        _bgmSource.clip = LoadAudioResource(fileName) as AudioClip;
        if (_bgmSource.clip != null)
        {
            _bgmSource.spatialBlend = 0f;
            // Loops because Awake set loop on this source; the volume stays as SetBgmVolume last
            // left it and is not read from NFLAudio.
            _bgmSource.Play();
        }
    }
    //! 停止環境音效
    public void StopEnvSound()
    {
        for(int i = 0; i < _envSoundSourceList.Count; i++)
        {
            _envSoundSourceList[i].Stop();
            // DestroyImmediate removes each object within this call, before the list is cleared.
            DestroyImmediate(_envSoundSourceList[i].gameObject);
        }

        _envSoundSourceList.Clear();
    }
    //! 停止可控音效
    public void StopControlledSound(int handler)
    {
        AudioSource audio = null;
        // An unknown handle, or one already stopped, falls through with no effect.
        if (_controlledSoundDic.TryGetValue(handler, out audio))
        {
            audio.Stop();
            DestroyImmediate(audio.gameObject);

            _controlledSoundDic.Remove(handler);
            _controlledSoundIdxQueue.Enqueue(handler);
        }
    }
    //! 停止所有可控音效
    public void StopAllControlledSound()
    {
        // Copies the keys so they can be walked by index; once every object is destroyed and its
        // handle requeued, the dictionary is cleared in one step.
        _dicIntKeysList.AddRange(_controlledSoundDic.Keys);
        for (int i = 0; i < _dicIntKeysList.Count; i++)
        {
            DestroyImmediate(_controlledSoundDic[_dicIntKeysList[i]].gameObject);
            _controlledSoundIdxQueue.Enqueue(_dicIntKeysList[i]);
        }
        _dicIntKeysList.Clear();
        _controlledSoundDic.Clear();
    }
    //! 停止音樂
    public void StopBgm()
    {
        if (_bgmSource != null)
        {
            _bgmSource.Stop();
        }
    }
    //! 設置環境音量
    public void SetEnvSoundVolume(float strength)
    {
        // Changes only sources already playing; later PlayEnvironmentSound calls set 0 or 1 from
        // NFLAudio again.
        for(int i = 0; i < _envSoundSourceList.Count; i++)
        {
            _envSoundSourceList[i].volume = strength;
        }
    }
    //! 設置背景音樂音量
    public void SetBgmVolume(float strength)
    {
        if (_bgmSource != null)
        {
           _bgmSource.volume = strength;
        }
    }
    //获得音频clip文件播放时长
    public float GetSoundLength(string fileName)
    {
        // Goes through the cache, so asking for a length also loads and keeps the clip; 0 means
        // the load failed.
        AudioClip clip = LoadAudioResource(fileName) as AudioClip;
        if (clip != null)
        {
            return clip.length;
        }
        return 0f;
    }

    //! 載入音檔到緩衝池中
    public object LoadAudioResource(string fileName)
    {
        object resource = null;
        // A failed load is not cached, so each later call for that name tries the loader and logs
        // again.
        if (!AudioClipCache.ContainsKey(fileName))
        {
            resource = Wars_Values.ab_handler.LoadObject(LoadAssetType.sound, fileName, false);
            if (resource == null)
            {
                DebugHandler.LogError("Load Audioclip Is Error: " + fileName);
                return null;
            }
            AudioClipCache.Add(fileName, resource);
        }
        else
        {
            resource = AudioClipCache[fileName];
        }
        
        return resource;
    }
    //從源物件庫裡拿，如果沒有了，立即生成新的

    private GameObject GetSourceObjFromPool(string fileName) {
        GameObject eff = null;
        List<GameObject> gameObjs = null;
        if (SourceObjDic.ContainsKey(fileName))
        {
            gameObjs = SourceObjDic[fileName];
        }

        // A missing key and an empty list both mean no idle object is available.
        if(gameObjs == null || gameObjs.Count == 0)
        {
            //增加一個源物件
            eff = (GameObject)Instantiate(LoadAudioResource(fileName) as GameObject);
            eff.SetActive(false);
            SourceCtrl source = eff.GetComponent<SourceCtrl>();
            if (source == null)
            {
                eff.AddComponent<SourceCtrl>();
                eff.GetComponent<SourceCtrl>().enabled = false;
            }
            eff.transform.parent = transform;
            eff.transform.localPosition = Vector3.zero;
            eff.transform.localRotation = Quaternion.Euler(Vector3.zero);
            eff.transform.localScale = Vector3.one;
        }
        else if( gameObjs.Count > 0)
        {
            // Reuses the oldest entry at the front of the list.
            eff = gameObjs[0];
            gameObjs.RemoveAt(0);
            _nowBufferCount--;
        }
        
        return eff;
    }

    //返回源物件庫
    public void ReturnToSourcePool(string fileName, GameObject sourceObj)
    {
        // Trims only when more than 100 objects are counted, and does so before the returned
        // object is added, so the count can reach 101.
        if (_nowBufferCount > _maxBufferSize)
        {
            _dicStrKeysList.Clear();
            _dicStrKeysList.AddRange(SourceObjDic.Keys);
            
            //移除最不常調用的(先規定以A-Z的名稱作為是否常使用，暫時...)
            for (int i = 0; i < _dicStrKeysList.Count; i++)
            {
                // Only keys that sort before fileName are candidates: empty lists ahead of it are
                // dropped and the scan goes on, while the first non-empty one loses its last
                // object and the scan stops. Example: with a count of 101, a returned object for
                // b, and keys a with 2 objects and c, a drops to 1 object, the count falls to 100,
                // and the object for b brings it back to 101.
                if(SourceObjDic[_dicStrKeysList[i]].Count <= 0 && string.Compare(fileName, _dicStrKeysList[i]) > 0)
                {
                    SourceObjDic.Remove(_dicStrKeysList[i]);
                }
                else if(SourceObjDic[_dicStrKeysList[i]].Count > 0 && string.Compare(fileName, _dicStrKeysList[i]) > 0)
                {
                    SourceObjDic[_dicStrKeysList[i]].RemoveAt(SourceObjDic[_dicStrKeysList[i]].Count - 1);
                    if (SourceObjDic[_dicStrKeysList[i]].Count <= 0)
                    {
                        SourceObjDic.Remove(_dicStrKeysList[i]);
                    }
                    break;
                }
            }
            // Lowered even when the scan dropped nothing, for example when fileName sorts before
            // every key.
            _nowBufferCount--;
        }
        _dicStrKeysList.Clear();
        // Both branches file the object, deactivate it and disable its SourceCtrl, which every
        // object this class creates has.
        if (SourceObjDic.ContainsKey(fileName))
        {
            SourceObjDic[fileName].Add(sourceObj);
            sourceObj.SetActive(false);
            sourceObj.GetComponent<SourceCtrl>().enabled = false;
            _nowBufferCount++;
        }
        else
        {
            SourceObjDic[fileName] = new List<GameObject>();
            SourceObjDic[fileName].Add(sourceObj);
            sourceObj.SetActive(false);
            sourceObj.GetComponent<SourceCtrl>().enabled = false;
            _nowBufferCount++;
        }
    }

    //刪除一個audio源, 不再使用時應調用
    public void Remove(string fileName) {
        // Drops the last idle object for fileName from the list without destroying it, and does
        // nothing when none is idle.
        if (SourceObjDic.ContainsKey(fileName) && SourceObjDic[fileName].Count > 0) {
            int lastIndex = SourceObjDic[fileName].Count - 1;
            SourceObjDic[fileName].RemoveAt(lastIndex);
            _nowBufferCount--;
        }
    }

    /// <summary>
    /// Runs on the OnChangeScene event and destroys every idle pooled object, then empties the pool
    /// and the clip cache so later plays reload their assets; objects out of the pool and the music
    /// are left as they are.
    /// </summary>
    private void ChangeSceneAfter()
    {
        _dicStrKeysList.Clear();
        _dicStrKeysList.AddRange(SourceObjDic.Keys);
        for (int i = 0; i < _dicStrKeysList.Count; i++)
        {
            for (int j = 0; j < SourceObjDic[_dicStrKeysList[i]].Count; j++)
            {
                DestroyImmediate(SourceObjDic[_dicStrKeysList[i]][j]);
            }
            SourceObjDic[_dicStrKeysList[i]].Clear();
        }
        _dicStrKeysList.Clear();

        
        SourceObjDic.Clear();
        AudioClipCache.Clear();
        StopEnvSound();
        StopAllControlledSound();
    }
}
