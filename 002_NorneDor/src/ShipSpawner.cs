/// <summary>
/// Builds one warship from the ship info table at Start, fits it out, and wires it into the
/// cutscene objects. Start runs CreateWarship, then DeployElements, which sets armor and
/// displacement and builds each gun through CreateGunsSet. It then sets the Rigidbody mass from the
/// summed displacement, enables the ship manager and leaves the ship inactive. Finally it points
/// the ShipPlayer, TranformPlayer and ChangeCurrentPlayerShip references at the ship. Update keeps
/// the aiming pivot on the ship while the ship is active and is not the scene's player.
/// </summary>
public class ShipSpawner : UnityEngine.MonoBehaviour {
    public string playerName;
    public int ShipClass;
    public int team;
    public Wars_ShipLocalValue shipObj;
    public ShipPlayer[] ships;
    public TranformPlayer[] lookObj;
    public TranformPlayer[] snapObj;
    public ChangeCurrentPlayerShip[] PlayerShip;
    private void Start() {
        // Of the trailing arguments, CreateWarship reads only playerID, which is passed as 0.
        shipObj = CreateWarship(ShipClass, team, playerName, 0, 0, string.Empty, 0, 0, 0, 0);
        DeployElements(shipObj);
        // Mass is set after DeployElements because displacement is summed there. The value is cast
        // to float.
        shipObj.GetComponent<UnityEngine.Rigidbody>().mass = (float)shipObj.displacement;
        shipObj.GetComponent<Wars_ShipManager>().SetShipEnable(true, false);
        // The ship is deactivated before the loop. A ShipPlayer whose object is active starts its
        // clip inside SetShipComp and switches the ship back on.
        shipObj.gameObject.SetActive(false);
        for (int a = 0; a < ships.Length; a++) {
            ships[a].SetShipComp(shipObj);
        }
        for (int b = 0; b < lookObj.Length; b++) {
            lookObj[b].LookTarget = shipObj.transform;
        }
        for (int c = 0; c < snapObj.Length; c++) {
            snapObj[c].SnapTransform = shipObj.transform;
        }
        for (int d = 0; d < PlayerShip.Length; d++) {
            PlayerShip[d].ship = shipObj;
        }
    }
    private Wars_ShipLocalValue CreateWarship(int ship, int team, string playerName, int camouflage, int seatID, string tagName, int onwerSeatID, int randamID, int status, int playerID) {
        // Only indexes at or beyond the table length fall back to entry 0.
        if (ship >= Wars_Values.CheckShipInfoLength()) {
            ship = 0;
        }
        UnityEngine.GameObject gameObject;
        Wars_ObjectData object_data = Wars_Values.ShipInfo(ship);
        gameObject = (Wars_Values.LoadObject(LoadAssetType.objects, object_data.objectPath) as UnityEngine.GameObject);
        Wars_ShipLocalValue wars_ShipLocalValue = gameObject.GetComponent<Wars_ShipLocalValue>();
        // If the loaded object lacks Wars_ShipLocalValue, one is added and its shipElements is
        // taken from the ShipElements component on the same object.
        if (wars_ShipLocalValue == null) {
            wars_ShipLocalValue = gameObject.AddComponent<Wars_ShipLocalValue>();
            wars_ShipLocalValue.shipElements = gameObject.GetComponent<ShipElements>();
        }
        wars_ShipLocalValue.shipData = object_data;
        wars_ShipLocalValue.playerID = playerID;
        wars_ShipLocalValue.shipData = object_data;
        // The object is named after playerName. Names are compared against "DD1" elsewhere and
        // against the local player's name below.
        gameObject.name = playerName;
        // A new Rigidbody takes its drag values from the first shipData entry and is then passed
        // to the ship manager's initialisation.
        UnityEngine.Rigidbody rigidbody = gameObject.AddComponent<UnityEngine.Rigidbody>();
        rigidbody.constraints = UnityEngine.RigidbodyConstraints.None;
        rigidbody.angularDrag = object_data.shipData[0].turningDrag;
        rigidbody.drag = object_data.shipData[0].movingDrag;
        gameObject.AddComponent<Wars_ShipManager>().InitializeShip(wars_ShipLocalValue, rigidbody);
        // ApplyLocalValue receives this spawner's transform.
        wars_ShipLocalValue.ApplyLocalValue(object_data, 0, team, base.transform, true);
        gameObject.layer = Wars_Values.tabLayer;
        // The click box is disabled only when both playerID and name match the local player's
        // data. Because Start passes playerID 0, this also needs p_data.id to be 0.
        if (wars_ShipLocalValue.playerID == Wars_Values.p_data.id && wars_ShipLocalValue.gameObject.name == Wars_Values.p_data.playerName) {
            wars_ShipLocalValue.shipElements.clickBox.enabled = false;
        }
        return wars_ShipLocalValue;
    }
    /// <summary>
    /// Builds one gun from the gun table and mounts it in slot sets of ship. It adds local gun data
    /// and a naval gun component, creates one muzzle particle per fire position when the gun names
    /// an effect, and initialises the gun. The ship then registers it, the ammunition is filled,
    /// and the gun is placed at the slot's position and rotation.
    /// </summary>
    private void CreateGunsSet(int gun, int sets, UnityEngine.GameObject ship) {
        UnityEngine.GameObject gameObject;
        Wars_GlobalGunData wars_GlobalGunData = Wars_Values.GunInfo(gun);
        gameObject = (Wars_Values.LoadObject(LoadAssetType.objects, Wars_Values.GunInfo(gun).objectPath) as UnityEngine.GameObject);
        gameObject.name = Wars_Values.GunInfo(gun).gunName;
        Wars_LocalGunData wars_LocalGunData_ = gameObject.AddComponent<Wars_LocalGunData>();
        gameObject.GetComponent<Wars_ApplyData>().ApplyGunData(wars_LocalGunData_.transform);
        wars_LocalGunData_.gameObject.AddComponent<Wars_NavalGun>();
        // gunFire holds one entry per fire position. Entries stay null when ParticleUse is empty.
        wars_LocalGunData_.data.gunFire = new UnityEngine.ParticleSystem[wars_LocalGunData_.data.firePosition.Length];
        for (int i = 0; i < wars_LocalGunData_.data.firePosition.Length; i++) {
            if (wars_GlobalGunData.ParticleUse != string.Empty) {
                wars_LocalGunData_.data.gunFire[i] = (UnityEngine.Object.Instantiate<UnityEngine.GameObject>(Wars_Values.LoadObject(LoadAssetType.effects, wars_GlobalGunData.ParticleUse) as UnityEngine.GameObject).GetComponent<UnityEngine.ParticleSystem>());
                // Muzzle particles are parented to the spawner, not the gun, at zero local
                // position and rotation.
                wars_LocalGunData_.data.gunFire[i].transform.parent = base.transform;
                wars_LocalGunData_.data.gunFire[i].transform.localPosition = UnityEngine.Vector3.zero;
                wars_LocalGunData_.data.gunFire[i].transform.localEulerAngles = UnityEngine.Vector3.zero;
            }
        }
        wars_LocalGunData_.InitialLocalGun(wars_GlobalGunData, base.transform);
        Wars_LocalGunData wars_LocalGunData = wars_LocalGunData_;
        Wars_ShipLocalValue component = ship.GetComponent<Wars_ShipLocalValue>();
        // The gun ear is destroyed when the ship's gun set for this slot has no ear. This reads
        // gunSets[sets] before the slot index is clamped below.
        if (wars_LocalGunData_.data.gunEar != null && !component.shipData.gunSets[sets].hasEar) {
            UnityEngine.Object.Destroy(wars_LocalGunData_.data.gunEar.gameObject);
        }
        // A slot index past gunMounted falls back to 0 for registration and placement.
        if (sets >= component.gunMounted.Length) {
            sets = 0;
        }
        component.ApplyGunToObject(wars_LocalGunData, sets);
        // Ammunition per type is the default count times bind; for example, a default of 10 with
        // bind 2 gives 20.
        wars_LocalGunData.bullets[0] = wars_GlobalGunData.defaultBulletCount[0] * wars_GlobalGunData.bind;
        wars_LocalGunData.bullets[1] = wars_GlobalGunData.defaultBulletCount[1] * wars_GlobalGunData.bind;
        wars_LocalGunData_.transform.parent = component.transform;
        wars_LocalGunData_.transform.localPosition = component.GunPos[sets];
        // Yaw is the slot rotation plus the set's default angle; for example, 90 plus 180 gives
        // 270 degrees.
        wars_LocalGunData_.transform.localEulerAngles = new UnityEngine.Vector3(0f, component.GunRot[sets] + component.shipData.gunSets[sets].defaultAngle, 0f);
    }
    /// <summary>
    /// Sets hp, armor and damage-state values from the first shipData entry, adds to displacement
    /// and builds each default gun. It must run before Start sets the Rigidbody mass.
    /// </summary>
    private void DeployElements(Wars_ShipLocalValue pObject) {
        int num = pObject.shipData.shipData[0].defaultGunMounted.Length;
        pObject.hp = pObject.shipData.maxHp;
        // floatPower is replaced with six zeros unless it already has exactly six entries.
        if (pObject.floatPower == null || pObject.floatPower.Length != 6) {
            pObject.floatPower = new int[6];
        }
        pObject.beltArmor[0] = pObject.shipData.shipData[0].defaultArmorBelt[0];
        pObject.beltArmor[1] = pObject.shipData.shipData[0].defaultArmorBelt[1];
        pObject.beltArmor[2] = pObject.shipData.shipData[0].defaultArmorBelt[2];
        pObject.deckArmor[0] = pObject.shipData.shipData[0].defaultArmorDeck[0];
        pObject.deckArmor[1] = pObject.shipData.shipData[0].defaultArmorDeck[1];
        pObject.deckArmor[2] = pObject.shipData.shipData[0].defaultArmorDeck[2];
        // Displacement is added to, never reset: the minimum displacement plus each armor
        // thickness times its weight. For example, minDisplace 1000 with deck armor 1, 2, 3 at
        // weight 10 and zero belt armor adds 1060.
        pObject.displacement += pObject.shipData.shipData[0].minDisplace;
        pObject.displacement += pObject.deckArmor[0] * pObject.shipData.shipData[0].armorWeightDeck;
        pObject.displacement += pObject.deckArmor[1] * pObject.shipData.shipData[0].armorWeightDeck;
        pObject.displacement += pObject.deckArmor[2] * pObject.shipData.shipData[0].armorWeightDeck;
        pObject.displacement += pObject.beltArmor[0] * pObject.shipData.shipData[0].armorWeightBelt;
        pObject.displacement += pObject.beltArmor[1] * pObject.shipData.shipData[0].armorWeightBelt;
        pObject.displacement += pObject.beltArmor[2] * pObject.shipData.shipData[0].armorWeightBelt;
        // The chained assignments set all three entries of each array to 1.
        pObject.beltLeft[0] = (pObject.beltLeft[1] = (pObject.beltLeft[2] = 1f));
        pObject.beltRight[0] = (pObject.beltRight[1] = (pObject.beltRight[2] = 1f));
        pObject.deck[0] = (pObject.deck[1] = (pObject.deck[2] = 1f));
        for (int i = 0; i < num; i++) {
            int mountedGunIndex = -1;
            // A gun index outside the gun table, such as -1, leaves the slot empty and adds no
            // weight.
            if (pObject.shipData.shipData[0].defaultGunMounted[i] >= 0 && pObject.shipData.shipData[0].defaultGunMounted[i] < Wars_Values.CheckGunInfoLength()) {
                CreateGunsSet(pObject.shipData.shipData[0].defaultGunMounted[i], i, pObject.gameObject);
                mountedGunIndex = i;
            }
            if (mountedGunIndex != -1) {
                // Adds the gun weight plus weightPerBind per bind of each ammunition type,
                // truncated to int. Dividing bullets by bind gives back the default count set in
                // CreateGunsSet. For example, weight 50, default counts 10 and 5, and
                // weightPerBind 3 give 50 + 30 + 15 = 95.
                pObject.displacement += (int)(pObject.gunMounted[mountedGunIndex].gunData.weight + (float)(pObject.gunMounted[mountedGunIndex].bullets[0] / pObject.gunMounted[mountedGunIndex].gunData.bind) * pObject.gunMounted[mountedGunIndex].gunData.weightPerBind + (float)(pObject.gunMounted[mountedGunIndex].bullets[1] / pObject.gunMounted[mountedGunIndex].gunData.bind) * pObject.gunMounted[mountedGunIndex].gunData.weightPerBind);
                pObject.gunMounted[mountedGunIndex].GetComponent<Wars_NavalGun>().ApplyDataToGun(pObject, mountedGunIndex);
                pObject.gunMounted[mountedGunIndex].GetComponent<Wars_NavalGun>().SetGunEnabled(true);
            }
        }
    }
    private void Update() {
        // While the ship is active and is not NFLSceneManager.player, its aimingPivot follows its
        // own position each frame.
        if (shipObj != null && shipObj.gameObject.activeSelf && NFLSceneManager.player != shipObj) {
            shipObj.aimingPivot = shipObj.transform.position;
        }
    }
}
