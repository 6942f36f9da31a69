/*
 * Background music and sound volume for the object's scene. On Awake it picks and plays a track
 * for the current scene, then sets music volume from the saved "NFLMusic" switch. It then
 * subscribes to the music and audio switch events, and OnDestroy removes both handlers.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicListener : MonoBehaviour
{
    static Dictionary<string, int> js;



    private void Awake()
    {
        InitSetting();
        EventClass.OnMusicSwitchChange += OnMusicSwitchChange;
        EventClass.OnAudioSwitchChange += _onAudioSwitchChange;
    }

    private void OnDestroy()
    {
        EventClass.OnMusicSwitchChange -= OnMusicSwitchChange;
        EventClass.OnAudioSwitchChange -= _onAudioSwitchChange;
    }

    private void InitSetting()
    {
        ChooseMusicToPlay();
        int musicState = -1;
        // On first run the music switch is saved as on (1); any stored value other than 1 mutes
        // the music.
        if (!PlayerPrefs.HasKey("NFLMusic"))
        {
            PlayerPrefs.SetInt("NFLMusic", 1);
            PlayerPrefs.Save();

            musicState = 1;
        }
        else
        {
            musicState = PlayerPrefs.GetInt("NFLMusic");
        }
        float value = musicState == 1 ? 1 : 0;
        SourceManager._instance.SetBgmVolume(value);
    }

    private void ChooseMusicToPlay()
    {
        SourceManager._instance.StopBgm(); 
        string bgmName = null;
        switch (ChangeScenePanel.GetNowSceneName())
        {
            case "TitleWars":
                bgmName = "Extinction_Level_Event";
                break;
            case "Tutorial":
                bgmName = "SeaWave";
                break;
            case "Menu":
                // Random.Range with int bounds excludes the maximum, so this picks 0 or 1, one of
                // two tracks.
                int selectedNum = UnityEngine.Random.Range(0, 2);
                switch (selectedNum)
                {
                    case 0:
                        bgmName = "MainBGM1";
                        break;
                    case 1:
                        bgmName = "MainBGM2";
                        break;
                }
                break;
            case "BattleMap01":
                selectedNum = UnityEngine.Random.Range(0, 2);
                // Battle type 1 plays a PVE track, and every other type plays a PVP track.
                if (Wars_Values.CombatData.battleType == 1)
                {
                    switch (selectedNum)
                    {
                        case 0:
                            bgmName = "PVEBGM1";
                            break;
                        case 1:
                            bgmName = "PVEBGM2";
                            break;
                    }
                }
                else 
                {
                    switch (selectedNum)
                    {
                        case 0:
                            bgmName = "PVPBGM1";
                            break;
                        case 1:
                            bgmName = "PVPBGM2";
                            break;
                    }
                }
                break;
        }
        // An unlisted scene leaves bgmName null, so nothing new plays after StopBgm.
        if (!string.IsNullOrEmpty(bgmName) && SourceManager._instance != null)
        {
            SourceManager._instance.PlayBgm(bgmName);
        }
    }

    private void OnMusicSwitchChange(int state)
    {
        // The this == null check uses Unity's equality, which is true for a destroyed component.
        if (this == null || gameObject.activeSelf == false)
        {

            return;
        }
        float value = state == 1 ? 1 : 0;
        SourceManager._instance.SetBgmVolume(value);
    }

    private void _onAudioSwitchChange(int state)
    {
        if (this == null || gameObject.activeSelf == false)
        {

            return;
        }
        float value = state == 1 ? 1 : 0;
        SourceManager._instance.SetEnvSoundVolume(value);
    }
}
