using System.Collections;
using UnityEngine;

/// <summary>
/// Small UI tweens run as coroutines on this object, one frame step at a time: alpha of an object
/// (through its CanvasGroup, added when missing), scale, anchored position, rotation and a
/// camera-style move to a target position and angles. Each ends exactly on its target value and
/// then calls its callback, if any. ins is created on first use when the scene has none.
/// </summary>
public class UITween : MonoBehaviour
{
    private static UITween _ins = null;

    public static UITween ins
    {
        get
        {
            if (_ins == null)
            {
                _ins = new GameObject("UITween").AddComponent<UITween>();
            }
            return _ins;
        }
    }

    void Awake()
    {
        _ins = this;
    }

    void OnDestroy()
    {
        if (_ins == this)
        {
            _ins = null;
        }
    }

    /// <summary>
    /// Fades obj from its current alpha to toAlpha over time seconds.
    /// </summary>
    public void ShowA(GameObject obj, float toAlpha, float time)
    {
        StartCoroutine(ShowA_Cor(obj, _getGroup(obj).alpha, toAlpha, time, null));
    }

    public void ShowA(GameObject obj, float fromAlpha, float toAlpha, float time, DelegateVoid callback)
    {
        StartCoroutine(ShowA_Cor(obj, fromAlpha, toAlpha, time, callback));
    }

    /// <summary>
    /// The fade itself, for callers that wait on it with yield return StartCoroutine(...).
    /// </summary>
    public IEnumerator ShowA_Cor(GameObject obj, float fromAlpha, float toAlpha, float time)
    {
        return ShowA_Cor(obj, fromAlpha, toAlpha, time, null);
    }

    private IEnumerator ShowA_Cor(GameObject obj, float fromAlpha, float toAlpha, float time, DelegateVoid callback)
    {
        CanvasGroup group = _getGroup(obj);
        float passed = 0f;
        group.alpha = fromAlpha;
        while (passed < time)
        {
            yield return null;
            if (group == null)
            {
                yield break;
            }
            passed += Time.deltaTime;
            group.alpha = Mathf.Lerp(fromAlpha, toAlpha, passed / time);
        }
        group.alpha = toAlpha;
        if (callback != null)
        {
            callback();
        }
    }

    public void ScaleA(Transform trans, float fromScale, float toScale, float time)
    {
        StartCoroutine(_scale(trans, fromScale, toScale, time, false));
    }

    /// <summary>
    /// ScaleA on unscaled time, so it runs while the game is paused (timeScale 0).
    /// </summary>
    public void UnscaledTimeScaleA(Transform trans, float fromScale, float toScale, float time)
    {
        StartCoroutine(_scale(trans, fromScale, toScale, time, true));
    }

    private IEnumerator _scale(Transform trans, float fromScale, float toScale, float time, bool unscaled)
    {
        float passed = 0f;
        trans.localScale = Vector3.one * fromScale;
        while (passed < time)
        {
            yield return null;
            if (trans == null)
            {
                yield break;
            }
            passed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            trans.localScale = Vector3.one * Mathf.Lerp(fromScale, toScale, passed / time);
        }
        trans.localScale = Vector3.one * toScale;
    }

    /// <summary>
    /// Moves trans's anchored position from fromPos to toPos, then calls callback(id).
    /// </summary>
    public void TweenPos(RectTransform trans, Vector2 fromPos, Vector2 toPos, float time, DelegateInt callback, int id)
    {
        StartCoroutine(_tweenPos(trans, fromPos, toPos, time, callback, id));
    }

    private IEnumerator _tweenPos(RectTransform trans, Vector2 fromPos, Vector2 toPos, float time, DelegateInt callback, int id)
    {
        float passed = 0f;
        trans.anchoredPosition = fromPos;
        while (passed < time)
        {
            yield return null;
            if (trans == null)
            {
                yield break;
            }
            passed += Time.deltaTime;
            trans.anchoredPosition = Vector2.Lerp(fromPos, toPos, passed / time);
        }
        trans.anchoredPosition = toPos;
        if (callback != null)
        {
            callback(id);
        }
    }

    /// <summary>
    /// Turns trans's local angles from fromAngles to toAngles over time seconds, starting after
    /// delay seconds; it holds fromAngles while it waits.
    /// </summary>
    public void TweenRotate(Transform trans, Vector3 fromAngles, Vector3 toAngles, float time, float delay)
    {
        StartCoroutine(_tweenRotate(trans, fromAngles, toAngles, time, delay));
    }

    private IEnumerator _tweenRotate(Transform trans, Vector3 fromAngles, Vector3 toAngles, float time, float delay)
    {
        trans.localEulerAngles = fromAngles;
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        float passed = 0f;
        while (passed < time)
        {
            yield return null;
            if (trans == null)
            {
                yield break;
            }
            passed += Time.deltaTime;
            trans.localEulerAngles = Vector3.Lerp(fromAngles, toAngles, passed / time);
        }
        trans.localEulerAngles = toAngles;
    }

    /// <summary>
    /// Moves trans from where it is to targetPos and turns it to targetAngles (each angle the short
    /// way round) over time seconds, then calls callback(id).
    /// </summary>
    public void MoveToTargetTrans(Transform trans, Vector3 targetPos, Vector3 targetAngles, int id, DelegateInt callback, float time)
    {
        StartCoroutine(_moveToTarget(trans, targetPos, targetAngles, id, callback, time));
    }

    private IEnumerator _moveToTarget(Transform trans, Vector3 targetPos, Vector3 targetAngles, int id, DelegateInt callback, float time)
    {
        Vector3 fromPos = trans.position;
        Vector3 fromAngles = trans.eulerAngles;
        float passed = 0f;
        while (passed < time)
        {
            yield return null;
            if (trans == null)
            {
                yield break;
            }
            passed += Time.deltaTime;
            float t = Mathf.Clamp01(passed / time);
            trans.position = Vector3.Lerp(fromPos, targetPos, t);
            trans.eulerAngles = new Vector3(Mathf.LerpAngle(fromAngles.x, targetAngles.x, t),
                                            Mathf.LerpAngle(fromAngles.y, targetAngles.y, t),
                                            Mathf.LerpAngle(fromAngles.z, targetAngles.z, t));
        }
        trans.position = targetPos;
        trans.eulerAngles = targetAngles;
        if (callback != null)
        {
            callback(id);
        }
    }

    private static CanvasGroup _getGroup(GameObject obj)
    {
        CanvasGroup group = obj.GetComponent<CanvasGroup>();
        if (group == null)
        {
            group = obj.AddComponent<CanvasGroup>();
        }
        return group;
    }
}
