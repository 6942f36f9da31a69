/*
 * Shows a tutorial highlight by switching on a mask object and reparenting the target UI element
 * under it, so the element sits inside the mask's hierarchy. It can optionally leave a clone in
 * the element's old slot. The element's original parent and sibling index are stored so
 * CancelHighLight can put it back. Only one element is lit at a time, because each new highlight
 * first cancels the current one. A pointing finger can be attached to a button and is hidden and
 * returned to its old parent on cancel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新手高亮引导遮罩
/// </summary>
public class HighLightEffectWidget : Singleton<HighLightEffectWidget> 
{
    /// <summary>
    /// 遮罩物体
    /// </summary>
    public GameObject Background;

    /// <summary>
    /// 提示动画手指
    /// </summary>
    public RectTransform PressFinger;

    /// <summary>
    /// 当前被点亮的UI
    /// </summary>
    RectTransform _nowTargetUI;

    /// <summary>
    /// 存放被点亮的原显示位置
    /// </summary>
    Transform _oldParent;

    /// <summary>
    /// 存放被点亮的原显示层级
    /// </summary>
    int _oldSibling;

    /// <summary>
    /// 在aoe界面复制克隆一个
    /// </summary>
    GameObject _cloneObj;

    /// <summary>
    /// 存放原物体位置
    /// </summary>
    Vector2 _tmpVec2;

    /// <summary>
    /// 存放引导手指原父节点
    /// </summary>
    Transform _fingerOldParent;

    /// <summary>
    /// DEFAULT点亮UI，false为点亮原物体
    /// </summary>
    /// <param name="targetUI"></param>
    public void SetHighLight(RectTransform targetUI)
    {
        // Highlights the element itself, with no clone and no finger.
        SetHighLight(false, targetUI);
    }

    /// <summary>
    /// 点亮UI
    /// </summary>
    /// <param name="needClone">是否需要克隆</param>
    public void SetHighLight(bool needClone, RectTransform targetUI)
    {
        SetHighLight(needClone, targetUI, null);
    }

    /// <summary>
    /// 点亮UI
    /// </summary>
    /// <param name="targetUI">被点亮UI</param>
    public void SetHighLight(bool needClone, RectTransform targetUI, RectTransform buttonToPress)
    {
        if (Background != null  && targetUI != null)
        {

            //先把上个点亮的禁用掉
            CancelHighLight(_nowTargetUI);

            Background.SetActive(true);//先把遮罩显示出来
            _nowTargetUI = targetUI;
            // Parent and sibling index must be read before the SetParent below, because
            // reparenting changes both; CancelHighLight restores the element from them.
            _oldSibling = targetUI.GetSiblingIndex();
            _oldParent = targetUI.parent;
            if (needClone)
            {
                // The clone takes the target's former parent, sibling index and scale, so a copy
                // stays in the original layout while the real element is moved under the mask.
                _cloneObj = GameObject.Instantiate(targetUI.gameObject);
                _cloneObj.transform.SetParent(_oldParent);
                _cloneObj.transform.SetSiblingIndex(_oldSibling);
                _cloneObj.transform.localScale = targetUI.gameObject.transform.localScale;
            }

            targetUI.SetParent(Background.transform);
        }

        // The finger is handled separately from the mask check, so it can move even when no target
        // was lit. Zeroing its anchored position centres it on the button.
        if (PressFinger!=null && buttonToPress!=null)
        {
            _fingerOldParent = PressFinger.parent;
            PressFinger.SetParent(buttonToPress);
            PressFinger.anchoredPosition = Vector3.zero;
            PressFinger.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 取消点亮UI
    /// </summary>
    public void CancelHighLight(RectTransform targetUI)
    {
        // A call for any element other than the current one does nothing, so cancelling a stale
        // target is harmless.
        if (_nowTargetUI != null && targetUI==_nowTargetUI)
        {
            if (_cloneObj!=null)
            {
                GameObject.Destroy(_cloneObj);
            }
            targetUI.SetParent(_oldParent);
            targetUI.SetSiblingIndex(_oldSibling);
            _nowTargetUI = null;
            _oldParent = null;
            _oldSibling = 0;
            Background.SetActive(false);

            if (PressFinger != null)
            {
                // The finger goes back to the parent stored by the last SetHighLight call that
                // moved it.
                PressFinger.SetParent(_fingerOldParent);
                PressFinger.gameObject.SetActive(false);
            }

            
        }
    }
}
