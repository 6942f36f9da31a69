/*
 * Stores the name and path tables used to load ship, gun and effect assets, together with a
 * per-level experience table, tonew, that is tuned in the inspector. OnValidate rewrites part of
 * tonew whenever the inspector changes. GetShipData and GetGunData turn an index into a
 * Resources.Load call using the stored names.
 */
using UnityEngine;

public class Wars_ResourcePath : MonoBehaviour
{

    public string[] shipData;
    public string[] gunData;
    public string[] bulletData;
    public string[] sprayData;
    public string[] hitMetalData;
    public string[] hitGroundData;
    public string[] gunFire;
    public string[] soundEffect;
    public string[] shipSteam;
    public string[] bgmPath;
    public string[] sailorSoundPath;



    public int[] tonew;
    public int[] fleetLevel;
    public bool useAuto;
    public bool newEXP;
    public bool report;
    public int startLevel;
    public int endLevel;
    public int startExp;
    public float newPercent;
    public float increasePercent;

    void OnValidate()
    {
        if (tonew == null)
        {
            return;
        }
        // The range runs from startLevel up to endLevel inclusive, clamped to the array length.
        // With newEXP, startExp 100 and newPercent 1.5, successive levels become 100, 150 and 225.
        // Without newEXP, each level is scaled by 1 + increasePercent/100, so 200 becomes 220 at
        // 10.
        if (tonew.Length > 3)
        {
            int tempExp = startExp;
            int range = endLevel + 1 > tonew.Length ? tonew.Length : endLevel + 1;
            int expReport = 0;
            for (int i = startLevel; i < range; i++)
            {
                if (useAuto)
                {
                    if (newEXP)
                    {
                        tonew[i] = 0;
                        tonew[i] += tempExp;
                        tempExp = (int)(tempExp * newPercent);
                    }
                    else
                    {
                        tonew[i] = (int)(tonew[i] * (1 + (increasePercent / 100.0f)));
                    }
                }
                if (report) expReport += tonew[i];
            }
            if (report)
                Debug.Log(expReport);
        }
    }

    public Wars_ObjectData GetShipData(int pos)
    {
        // Out-of-range indices return null without calling Resources.Load; the ship path is
        // "Data/", then the GetGameModeString result, then the stored name.
        if (shipData.Length > pos)
        {
            return Resources.Load<Wars_ObjectData>("Data/" + Wars_Values.GetGameModeString() + shipData[pos]);
        }
        return null;
    }

    public Wars_GlobalGunData GetGunData(int pos)
    {
        if (gunData.Length > pos)
        {
                return Resources.Load<Wars_GlobalGunData>(gunData[pos]);
        }
        return null;
    }
}
