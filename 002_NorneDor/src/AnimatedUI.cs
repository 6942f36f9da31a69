/*
 * Plays a sprite-sheet animation on a RawImage by moving its uvRect one tile at a time, with the
 * sheet's origin at the bottom-left. StartPlay resets the timer and the rect. Update then advances
 * a 0-to-1 timer by frame time times PlaySpeed, scaled or unscaled, waits out DelayTime, and maps
 * the timer to a tile. The tile size comes from the uvRect's existing width and height, so the
 * RawImage must already be set to the size of one tile.
 */
using UnityEngine;

//序列图播放
//注意制作序列图时左下角为原点
public class AnimatedUI : MonoBehaviour
{

    //行*列
    public Vector2 Tiles;
    public float PlaySpeed = 1f;

    public bool isRun;
    public bool isOverstop;
    public bool isLoop = true;
    public float animateTimer;

    public float DelayTime;

    public bool isTimeUnscaled;

    UnityEngine.UI.RawImage image;

    Rect _tmpRect = new Rect();

    public void StartPlay()
    {
        isRun = true;
        animateTimer = 0;

        if (image != null)
        {
            _tmpRect.x = 0;
            _tmpRect.y = 1;
            _tmpRect.width = image.uvRect.width;
            _tmpRect.height = image.uvRect.height;
            image.uvRect = _tmpRect;
        }
    }

    void Awake()
    {
        if (this.GetComponent<UnityEngine.UI.RawImage>() == null)
        {
            Destroy(this);
        }

        image = GetComponent<UnityEngine.UI.RawImage>();
    }

    void Update()
    {
        if (!isRun)
        {
            return;
        }

        if (!isTimeUnscaled)
        {
            animateTimer += Time.deltaTime * PlaySpeed;
        }
        else
        {
            animateTimer += Time.unscaledDeltaTime * PlaySpeed;
        }

        // The delay is taken from the accumulated timer. Until it runs out, the timer is held at 0
        // and no frame changes.
        if (DelayTime > 0)
        {
            DelayTime -= animateTimer;
            if (DelayTime > 0)
            {
                animateTimer = 0;
                return;
            }
            else
            {
                animateTimer += DelayTime * -1;
                DelayTime = 0;
            }
        }

        if (animateTimer >= 1f)
        {
            // A non-looping run stops at the end, and hides the object unless isOverstop is set.
            if (!isLoop)
            {
                animateTimer = 0;
                isRun = false;
                if (!isOverstop)
                {
                    this.gameObject.SetActive(false);
                }
                return;
            }
            else
            {
                animateTimer = animateTimer % 1f;
            }
        }

        // Column index example: with width and height of 0.25 (4x4 tiles) and a timer of 0.3, the
        // position inside the row is 0.3/0.25 % 1 = 0.2, so the column is (int)(0.2/0.25) = 0.
        int i = (int)((animateTimer / image.uvRect.height % 1) / image.uvRect.width);
        _tmpRect.x = i * image.uvRect.width;

        int j = (int)(animateTimer / image.uvRect.height);
        // Rows are counted from the top but UV y grows upward, so with four rows, row 1 becomes
        // 4-1-1 = 2, giving y = 0.5.
        j = Mathf.RoundToInt(1 / image.uvRect.height) - j - 1;
        _tmpRect.y = j * image.uvRect.height;

        _tmpRect.width = image.uvRect.width;
        _tmpRect.height = image.uvRect.height;

        image.uvRect = _tmpRect;
    }

    private float Check01(float i)
    {
        return i;
    }
}
