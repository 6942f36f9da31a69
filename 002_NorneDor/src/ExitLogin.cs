/*
 * Toggles a system menu and its backdrop when this object is clicked or Escape is pressed. It
 * quits the game from the exit button and hides the menu from the return button. Click handlers
 * are assigned in Awake and cleared in OnDestroy.
 */
using UnityEngine;

public class ExitLogin : MonoBehaviour
{
    public GameObject SystemMenu;
    public GameObject SystemMenuBK;
    public GameObject Exit;
    public GameObject RetrurnGame;

    void Awake()
    {
        UGUIListener.Get(gameObject).onClick = _onEscClick;
        UGUIListener.Get(Exit).onClick = _onClickExit;
        UGUIListener.Get(RetrurnGame).onClick = _onRetrurnGameClick;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            _onEscClick(gameObject);
        }
    }

    void OnDestroy()
    {
        UGUIListener.Get(gameObject).onClick = null;
        UGUIListener.Get(Exit).onClick = null;
        UGUIListener.Get(RetrurnGame).onClick = null;
    }

    private void _onEscClick(GameObject obj)
    {
        // A visible menu is hidden together with its backdrop. Otherwise both are shown and the
        // menu scales from 0 to 1 over 0.1 s.
        if (SystemMenu.activeSelf) {
            SystemMenu.SetActive(false);
            SystemMenuBK.SetActive(false);
            return;
        }

        SystemMenu.SetActive(true);
        SystemMenuBK.SetActive(true);
        UITween.ins.ScaleA(SystemMenu.transform, 0.0f, 1.0f, 0.1f);
    }

    private void _onClickExit(GameObject obj)
    {
        NFLMain.ins.QuitGame();
    }

    private void _onRetrurnGameClick(GameObject obj)
    {
        SystemMenu.SetActive(false);
        SystemMenuBK.SetActive(false);
    }
}
