/*
 * Turns a ship object into a working, armed ship once, in Awake, and then removes itself. It sets
 * up the Rigidbody from the first hull data entry, finds or creates the object tagged SceneStatus,
 * applies the ship data and initializes the ship manager. It then readies each mounted gun.
 * Displacement is built up from gun weights, ammunition, the minimum hull displacement and armor
 * weight, and becomes the Rigidbody mass. The armor values then seed the deck and belt values
 * before the ship is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 将船激活
/// </summary>
public class ShipSelfActive : MonoBehaviour
{
    void Awake()
    {
        Wars_ShipLocalValue localValue = GetComponent<Wars_ShipLocalValue>();
        Rigidbody rigidbody = GetComponent<Rigidbody>();
        // A Rigidbody is added when missing, and its constraints are cleared in either case.
        if (rigidbody == null)
        {
            rigidbody = gameObject.AddComponent<Rigidbody>();
        }
        rigidbody.constraints = RigidbodyConstraints.None;
        rigidbody.angularDrag = localValue.shipData.shipData[0].turningDrag;
        rigidbody.drag = localValue.shipData.shipData[0].movingDrag;
        Transform sceneStatus;
        // The tagged object is created only if none exists, so later ships reuse the same
        // SceneStatus transform.
        if (GameObject.FindGameObjectWithTag("SceneStatus") == null)
        {
            sceneStatus = new GameObject("Scene").transform;
            sceneStatus.gameObject.tag = "SceneStatus";
        }
        else
        {
            sceneStatus = GameObject.FindGameObjectWithTag("SceneStatus").transform;
        }

        // ApplyLocalValue runs before InitializeShip, which receives the Rigidbody configured
        // above.
        localValue.ApplyLocalValue(localValue.shipData, 0, 0, sceneStatus, true);
        localValue.shipManager.InitializeShip(localValue, rigidbody);

        for (int i = 0; i < localValue.gunMounted.Length; i++)
        {
            // Empty mount slots are skipped; the slot index i also indexes shipData.gunSets.
            if (localValue.gunMounted[i] != null)
            {
                localValue.gunMounted[i].gameObject.GetComponent<Wars_ApplyData>().ApplyGunData(localValue.gunMounted[i].transform);
                // The particle array gets one slot per fire position before InitialLocalGun runs.
                localValue.gunMounted[i].data.gunFire = new ParticleSystem[localValue.gunMounted[i].data.firePosition.Length];
                localValue.gunMounted[i].InitialLocalGun(localValue.gunMounted[i].gunData, sceneStatus);
                Wars_LocalGunData data = localValue.gunMounted[i];
                if (localValue.gunMounted[i].data.gunEar != null)
                {
                    // The ear object is destroyed when this slot's gun set has no ear.
                    if (!localValue.shipData.gunSets[i].hasEar)
                    {
                        Object.Destroy(localValue.gunMounted[i].data.gunEar.gameObject);
                    }
                }
                localValue.ApplyGunToObject(data, i);
                // data is the same element as gunMounted[i], so the ammunition set here is what
                // the displacement sum below reads. Example: defaultBulletCount[0] = 50 and bind =
                // 10 give 500 rounds.
                data.bullets[0] = localValue.gunMounted[i].gunData.defaultBulletCount[0] * localValue.gunMounted[i].gunData.bind;
                data.bullets[1] = localValue.gunMounted[i].gunData.defaultBulletCount[1] * localValue.gunMounted[i].gunData.bind;
                // Each gun adds its own weight plus weightPerBind for every bind of both
                // ammunition types. With 500 and 200 rounds and a bind of 10, that is 70 ×
                // weightPerBind on top of the gun weight.
                localValue.displacement += localValue.gunMounted[i].gunData.weight
                    + (localValue.gunMounted[i].bullets[0] / localValue.gunMounted[i].gunData.bind * localValue.gunMounted[i].gunData.weightPerBind)
                    + (localValue.gunMounted[i].bullets[1] / localValue.gunMounted[i].gunData.bind * localValue.gunMounted[i].gunData.weightPerBind);

                localValue.gunMounted[i].GetComponent<Wars_NavalGun>().ApplyDataToGun(localValue, i);
                localValue.gunMounted[i].GetComponent<Wars_NavalGun>().SetGunEnabled(true);
            }
        }

        localValue.hp = localValue.shipData.maxHp;

        localValue.beltArmor[0] = localValue.shipData.shipData[0].defaultArmorBelt[0];
        localValue.beltArmor[1] = localValue.shipData.shipData[0].defaultArmorBelt[1];
        localValue.beltArmor[2] = localValue.shipData.shipData[0].defaultArmorBelt[2];
        localValue.deckArmor[0] = localValue.shipData.shipData[0].defaultArmorDeck[0];
        localValue.deckArmor[1] = localValue.shipData.shipData[0].defaultArmorDeck[1];
        localValue.deckArmor[2] = localValue.shipData.shipData[0].defaultArmorDeck[2];

        // Displacement is only added to here, so the result includes whatever value it held before
        // this Awake. The hull minimum is added first, then each of the three deck and three belt
        // armor sections adds its thickness times the per-unit weight.
        localValue.displacement += localValue.shipData.shipData[0].minDisplace;
        localValue.displacement += localValue.deckArmor[0] * localValue.shipData.shipData[0].armorWeightDeck;
        localValue.displacement += localValue.deckArmor[1] * localValue.shipData.shipData[0].armorWeightDeck;
        localValue.displacement += localValue.deckArmor[2] * localValue.shipData.shipData[0].armorWeightDeck;
        localValue.displacement += localValue.beltArmor[0] * localValue.shipData.shipData[0].armorWeightBelt;
        localValue.displacement += localValue.beltArmor[1] * localValue.shipData.shipData[0].armorWeightBelt;
        localValue.displacement += localValue.beltArmor[2] * localValue.shipData.shipData[0].armorWeightBelt;

        localValue.beltLeft[0] = localValue.beltLeft[1] = localValue.beltLeft[2] = 1.0f;
        localValue.beltRight[0] = localValue.beltRight[1] = localValue.beltRight[2] = 1.0f;
        localValue.deck[0] = localValue.deck[1] = localValue.deck[2] = 1.0f;

        // Mass is set only after every weight has been added.
        localValue.GetComponent<Rigidbody>().mass = localValue.displacement;
        localValue.hp = localValue.shipData.maxHp;

        // The final deck and belt values are armor times 60, replacing the 1.0 set above; armor
        // 100 gives 6000. The left and right belts start equal.
        localValue.deck[0] = localValue.deckArmor[0] * 60;
        localValue.deck[1] = localValue.deckArmor[1] * 60;
        localValue.deck[2] = localValue.deckArmor[2] * 60;

        localValue.beltLeft[0] = localValue.beltArmor[0] * 60;
        localValue.beltLeft[1] = localValue.beltArmor[1] * 60;
        localValue.beltLeft[2] = localValue.beltArmor[2] * 60;

        localValue.beltRight[0] = localValue.beltArmor[0] * 60;
        localValue.beltRight[1] = localValue.beltArmor[1] * 60;
        localValue.beltRight[2] = localValue.beltArmor[2] * 60;

        localValue.GetComponent<Wars_ShipManager>().SetShipEnable(true, false);
        // Removing the component makes the setup run once per object.
        Destroy(this);
    }
}
