/*
 * Stores the given activity reward and shows its Icon1 texture, loaded through
 * GamePlayUtility.LoadIcon, on the RawImage.
 */
using UnityEngine;

public class LoopIcon : MonoBehaviour
{
    public UnityEngine.UI.RawImage icon;

    private ActivityReward actReward;

    public void SetLoopIcon(ref ActivityReward curActReward)
    {
        actReward = curActReward;

        icon.texture = GamePlayUtility.LoadIcon(GamePlayUtility.LoadIconType.None, actReward.Icon1) as Texture;
    }
}
