using UnityEngine;
using System;

/// <summary>
/// The data of one ship class, held on a data object in the "data" bundle. objectNum is the ship
/// class, the index of the ship in DataPath (Wars_ResourcePath.shipData); objectPath names its model
/// in the "objects" bundle and objectIcon its icon. shipData[0] holds the hull and handling,
/// gunSets one entry per gun mount and subData[0] the diving values of a submarine.
/// </summary>
public class Wars_ObjectData : MonoBehaviour
{
    /// <summary>
    /// How the ship can be obtained.
    /// </summary>
    public enum CommonType
    {
        Normal = 0,         //普通，金币或银币解锁
        NotReleased,        //未开放
        ActGetted,          //活动获得
        Premium,            //付费船
        TempGoldOnly,       //仅限金币
    }

    [Serializable]
    public class SHIPDATA
    {
        public int minDisplace;             //空载排水量
        public int maxDisplace;             //满载排水量
        public int[] defaultGunMounted;     //每个炮座的默认武器，-1为空
        public int[] defaultArmorDeck = new int[3];
        public int[] defaultArmorBelt = new int[3];
        public int armorWeightDeck;         //每级甲板装甲重量
        public int armorWeightBelt;         //每级舷侧装甲重量
        public int armorSellDeck;           //每级甲板装甲售价
        public int armorSellBelt;           //每级舷侧装甲售价
        public int ArmorHP;                 //每块装甲的耐久
        public int sell;                    //船体售价
        public float acce;                  //加速度
        public float dece;                  //减速度
        public float maxturnAngle;          //最大转向角速度
        public float turnLag;               //转向延迟
        public float fullLoadAcc;           //满载对加速的影响
        public float fullLoadSpeed;         //满载对航速的影响
        public float fullLoadTurn;          //满载对转向的影响
        public float turningDrag;
        public float movingDrag;
        public float heightDrag;
        public Vector3 waterDrag;
        public float turnnigResist;
        public float dynamicEffect;
        public float tiltPower;
        public float overFloatRate;
        public float waterLine;
        public int floatPower;              //浮力，0时取刚体质量
        public float floatPointsFront;
        public float floatPointsLeftX;
        public float floatPointsLeftZ;
    }

    [Serializable]
    public class GUNSET
    {
        public bool mainGun;                //是否主炮位
        public bool[] availableType = new bool[6];  //按gunType可安装的武器
        public bool hasEar;
        public float defaultAngle;          //炮塔默认朝向
        public float maxRotY;               //最大旋转角，0为不可转动
        public float igRot;
        public float igAngle;
        public float camParentAngleY;       //查看武器时的镜头
        public float camLocalPosY;
        public float camLocalPosZ;
    }

    [Serializable]
    public class SUBDATA
    {
        public float initDepth;
        public float diveSpeed;
        public float maxDepth;
        public float diveDepth;
        public float periscopeDepth;
        public float diveDuration;
        public float uwMaxSpeed;            //水下最大航速
        public float torpDepth;
    }

    public int objectNum;
    public string objectPath;
    public string objectIcon;
    public HULLClASSIFICATION type;
    public CommonType commonType;
    public int nationID;
    public int year;
    public int maxHp;
    public float maxSpeed;
    public float minSpeed;
    public float expectSpeed;               //标称航速
    public float sightRange;
    public float Conceal;
    public int cost;
    public int sell;
    public int unlockCostSilver;
    public int unlockCostGold;
    public int score;                       //被击沉得分
    public Vector3 CamViewLocalPos;
    public float CamViewMinHeight;
    public float CamViewMaxHeight;

    public SHIPDATA[] shipData;
    public GUNSET[] gunSets;
    public SUBDATA[] subData;
}
