/*
 * Picks one weather condition at random when the menu scene loads and applies it. It spawns the
 * condition's sea-light prefab and hands it to OceanControlSystem. It then sets fog colour and
 * distances, three-colour ambient light and the skybox from Wars_Values.missionData, and refreshes
 * environment lighting.
 */
using UnityEngine;
using System;
using UnityEngine.Rendering;

public class MenuSceneCondition : MonoBehaviour {
	public int[] RandomConditionList;

	void Awake(){
        // The integer Random.Range excludes its upper bound, so any index from 0 to Length-1 can
        // be drawn. The chosen entry is itself an index into missionData.conditions.
        SetStageCondition(RandomConditionList[UnityEngine.Random.Range(0, RandomConditionList.Length)]);
	}

	void SetStageCondition(int conNum){
        Transform lightModel = 
        (Instantiate(Wars_Values.LoadObject(LoadAssetType.conditions, Wars_Values.missionData.conditions[conNum].seaLight) as GameObject) as GameObject).transform;
        OceanControlSystem.SetOceanObject(lightModel.gameObject);
        RenderSettings.fogColor = Wars_Values.missionData.conditions[conNum].fogColor;
        RenderSettings.fogStartDistance = (float)Wars_Values.missionData.conditions[conNum].nearFog;
        RenderSettings.fogEndDistance = (float)Wars_Values.missionData.conditions[conNum].farFog;
        RenderSettings.ambientMode = AmbientMode.Trilight;
        // AmbientColor needs at least three entries: sky, equator and ground, in that order.
        RenderSettings.ambientSkyColor  = Wars_Values.missionData.conditions[conNum].AmbientColor[0];
        RenderSettings.ambientEquatorColor  = Wars_Values.missionData.conditions[conNum].AmbientColor[1];
        RenderSettings.ambientGroundColor  = Wars_Values.missionData.conditions[conNum].AmbientColor[2];
        RenderSettings.skybox = Wars_Values.LoadObject(LoadAssetType.skybox, Wars_Values.missionData.conditions[conNum].skyBoxUse) as Material;
        // Recomputes environment lighting after the skybox and ambient colours change.
        DynamicGI.UpdateEnvironment();
    }
}
