/*
 * Displays a tinted weapon icon over a spinning background. Show sets the sprite, colour and scale
 * on both images, parks the object at a far local position and enables rotation. Update then turns
 * the background about the world Z axis at the given degrees per second, doing nothing until Show
 * has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponLable : MonoBehaviour
{
    public Image m_BK;
    public Image m_Icon;

    private Transform m_Trans;
    private bool m_IsBeginRotate = false;    //是否开始旋转
    private Transform m_BKTrans;
    private float m_RotateSpeed = 10f;    //每秒转动10度

    public void Show(Color col, ref Sprite icon, Vector3 localScale, float rotateSpeed)
    {
        m_Trans=transform;
        m_Icon.sprite = icon;
        m_Trans.localPosition=new Vector3(-5000f,5000f,0);

        m_RotateSpeed = rotateSpeed;
        m_Icon.color=col;
        m_BK.color=col;
        m_BKTrans = m_BK.transform;
        m_BK.transform.localScale = localScale;
        m_Icon.transform.localScale = localScale;

        m_IsBeginRotate = true;
    }

    private void Update()
    {
        if (m_IsBeginRotate)
        {
            m_BKTrans.Rotate(Vector3.forward, m_RotateSpeed * Time.deltaTime, Space.World);
        }
    }
}
