using UnityEngine;

/// <summary>
/// The parts of a ship model that the game drives: gun mounts, propellers and rudders, smoke and
/// fire effects, the renderers coatings change and the click box used for targeting.
/// </summary>
public class ShipElements : MonoBehaviour
{
    public Transform[] gunPos;                  //炮座，按gunSets
    public Transform[] acPropellers;            //逆时针螺旋桨
    public Transform[] cwPropellers;            //顺时针螺旋桨
    public Transform[] rudders;
    public Transform[] hydroplane;              //潜艇水平舵
    public Wars_ShipParticles[] shipSteam;      //烟囱
    public ParticleSystem[] surfacePartS;       //水面浪花
    public GameObject[] ShipFire;               //按部位的起火特效
    public GameObject ShipExplosion;
    public RotatingObject[] FCS;                //火控雷达
    public Renderer[] ShipRenderers;            //船体，涂装材质
    public Renderer[] Details_Renderers;
    public Renderer[] FSC_Renderers;
    public Renderer[] ShipBodyRenderers;        //判断船是否可见
    public Collider clickBox;
}
