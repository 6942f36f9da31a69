using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ship models of the main menu: the ship of the selected dock, with its coating and the guns
/// its slots hold, and a ship class shown on its own (tech tree, ship unlock) in its place until
/// DestroyShipClass. The models come from the objects bundle (Wars_ObjectData.objectPath) and only
/// show; they have no physics or weapons behaviour. A coating is applied as the battle does
/// (WarsAppearanceCfg by ship class: hull, details and fire-control materials); -1 keeps the
/// model's own materials.
/// </summary>
public class ManageMenuShipModels
{
    private Wars_ShipLocalValue m_DockShip;
    private int m_DockShipDockID = -1;
    private int m_DockShipClass = -1;
    private int m_DockShipCoating = -1;
    /// <summary>
    /// Gun models on the dock ship, by gun slot.
    /// </summary>
    private Dictionary<int, GameObject> m_DockShipGuns = new Dictionary<int, GameObject>();

    private Wars_ShipLocalValue m_ClassShip;

    /// <summary>
    /// Shows the ship of dock dockID at pos and returns it (null for an empty dock). A coating or
    /// flag of 0 stands for the ship's own (PLAYERSHIP.camouflage / flagID). The model is made again
    /// only when the dock, its ship class or the coating changes; a new model carries the guns the
    /// dock's slots hold.
    /// </summary>
    public Wars_ShipLocalValue DisplayDockShip(int dockID, Vector3 pos, int coatingID, int flagID)
    {
        PlayerData.PLAYERSHIP ship = Wars_Values.p_data.p_ships[dockID];
        if (ship == null || ship.shipClass < 0)
        {
            DestroyDockShip();
            return null;
        }
        int coating = (coatingID == 0) ? ship.camouflage : coatingID;
        int flag = (flagID == 0) ? ship.flagID : flagID;

        if (m_DockShip == null || m_DockShipDockID != dockID || m_DockShipClass != ship.shipClass || m_DockShipCoating != coating)
        {
            DestroyDockShip();
            m_DockShip = CreateShipModel(ship.shipClass, coating);
            if (m_DockShip == null)
            {
                return null;
            }
            m_DockShipDockID = dockID;
            m_DockShipClass = ship.shipClass;
            m_DockShipCoating = coating;
            for (int i = 0; i < m_DockShip.shipData.gunSets.Length && i < ship.guns.Length; i++)
            {
                if (ship.guns[i].gunID >= 0)
                {
                    LoadGunModelOnShip(dockID, ship.guns[i].gunID, i);
                }
            }
        }
        m_DockShip.transform.position = pos;
        m_DockShip.shipName = ship.shipName;
        m_DockShip.FlagID = flag;
        // While a ship class is on show, the dock ship waits hidden.
        m_DockShip.gameObject.SetActive(m_ClassShip == null);
        return m_DockShip;
    }

    /// <summary>
    /// Shows ship class shipClass (tech tree, ship unlock) in place of the dock ship.
    /// </summary>
    public void DisplayShipClass(int shipClass, int coatingID)
    {
        DestroyShipClass();
        m_ClassShip = CreateShipModel(shipClass, coatingID);
        if (m_DockShip != null)
        {
            m_DockShip.gameObject.SetActive(false);
        }
    }

    public void DestroyShipClass()
    {
        if (m_ClassShip != null)
        {
            Object.Destroy(m_ClassShip.gameObject);
            m_ClassShip = null;
        }
        if (m_DockShip != null)
        {
            m_DockShip.gameObject.SetActive(true);
        }
    }

    public bool AnyShipDisplaying()
    {
        return m_ClassShip != null || m_DockShip != null;
    }

    /// <summary>
    /// Puts gun gunID's model on slot setID of the dock ship shown, in place of the one there; a
    /// gun for another dock than the one shown is ignored.
    /// </summary>
    public void LoadGunModelOnShip(int dockID, int gunID, int setID)
    {
        if (m_DockShip == null || m_DockShipDockID != dockID)
        {
            return;
        }
        if (setID < 0 || setID >= m_DockShip.shipData.gunSets.Length || setID >= m_DockShip.shipElements.gunPos.Length)
        {
            return;
        }
        GameObject oldGun;
        if (m_DockShipGuns.TryGetValue(setID, out oldGun))
        {
            Object.Destroy(oldGun);
            m_DockShipGuns.Remove(setID);
        }
        if (gunID < 0 || gunID >= Wars_Values.CheckGunInfoLength())
        {
            return;
        }

        Wars_GlobalGunData gunInfo = Wars_Values.GunInfo(gunID);
        GameObject gunObj = Wars_Values.LoadObject(LoadAssetType.objects, gunInfo.objectPath) as GameObject;
        if (gunObj == null)
        {
            return;
        }
        gunObj.name = gunInfo.gunName;
        // Placed like a battle gun: on its slot, turned by the slot's yaw plus the default angle.
        Transform shipTrans = m_DockShip.transform;
        Transform gunPos = m_DockShip.shipElements.gunPos[setID];
        float slotYaw = gunPos.eulerAngles.y - shipTrans.eulerAngles.y;
        gunObj.transform.SetParent(shipTrans, false);
        gunObj.transform.localPosition = shipTrans.InverseTransformPoint(gunPos.position);
        gunObj.transform.localEulerAngles = new Vector3(0f, slotYaw + m_DockShip.shipData.gunSets[setID].defaultAngle, 0f);
        m_DockShipGuns.Add(setID, gunObj);
    }

    private void DestroyDockShip()
    {
        if (m_DockShip != null)
        {
            Object.Destroy(m_DockShip.gameObject);
        }
        m_DockShip = null;
        m_DockShipDockID = -1;
        m_DockShipClass = -1;
        m_DockShipCoating = -1;
        m_DockShipGuns.Clear();
    }

    private Wars_ShipLocalValue CreateShipModel(int shipClass, int coating)
    {
        if (shipClass < 0 || shipClass >= Wars_Values.CheckShipInfoLength())
        {
            return null;
        }
        Wars_ObjectData data = Wars_Values.ShipInfo(shipClass);
        GameObject shipObj = Wars_Values.LoadObject(LoadAssetType.objects, data.objectPath) as GameObject;
        if (shipObj == null)
        {
            return null;
        }
        Wars_ShipLocalValue value = shipObj.GetComponent<Wars_ShipLocalValue>();
        if (value == null)
        {
            value = shipObj.AddComponent<Wars_ShipLocalValue>();
            value.shipElements = shipObj.GetComponent<ShipElements>();
        }
        value.shipData = data;
        value.camouflage = coating;
        shipObj.transform.position = Vector3.zero;
        ApplyCoating(value.shipElements, shipClass, coating);
        return value;
    }

    private void ApplyCoating(ShipElements shipElement, int shipClass, int coating)
    {
        if (coating < 0 || shipElement == null)
        {
            return;
        }
        List<NorneDor.WarsAppearanceCfg> appearanceCfgs = Singleton<NorneDor.CfgMgr>.Instance.GetFromMultipleDic<NorneDor.WarsAppearanceCfg>(
            NorneDor.CfgType.WarsAppearance, shipClass);
        if (appearanceCfgs == null)
        {
            return;
        }
        for (int i = 0; i < appearanceCfgs.Count; ++i)
        {
            if (appearanceCfgs[i].AppearanceID != coating)
            {
                continue;
            }
            SetMaterial(shipElement.ShipRenderers, LoadAssetType.icons, appearanceCfgs[i].AppearancePath);
            if (!appearanceCfgs[i].DetailsPath.Equals("null"))
            {
                SetMaterial(shipElement.Details_Renderers, LoadAssetType.effects, appearanceCfgs[i].DetailsPath);
            }
            if (!appearanceCfgs[i].FCSpath.Equals("null"))
            {
                SetMaterial(shipElement.FSC_Renderers, LoadAssetType.effects, appearanceCfgs[i].FCSpath);
            }
            break;
        }
    }

    private void SetMaterial(Renderer[] renderers, LoadAssetType loadType, string path)
    {
        if (renderers == null || renderers.Length == 0)
        {
            return;
        }
        Material mat = Wars_Values.ab_handler.LoadObject(loadType, path, false) as Material;
        for (int k = 0; k < renderers.Length; k++)
        {
            if (renderers[k] != null)
            {
                renderers[k].sharedMaterial = mat;
            }
        }
    }
}
