// Not part of the game: what a player does on the title screen ("TitleWars"), for the start
// program and the tests. It types an account and a password into LoginPanel's fields and presses
// enter-game, then presses go-to-game once the server list shows; each press reaches the button
// the way a tap does, through the EventSystems click handler (UGUIListener's). Nothing here pumps
// frames: the caller pumps between the steps.
using UnityEngine;
using UnityEngine.EventSystems;

namespace Player
{
    public static class TitleLogin
    {
        /// <summary>The title scene's LoginPanel, or null.</summary>
        public static LoginPanel Panel { get { return Object.FindObjectOfType<LoginPanel>(); } }

        /// <summary>Whether LoginPanel has started: its buttons have their handlers.</summary>
        public static bool Ready
        {
            get
            {
                LoginPanel panel = Panel;
                return panel != null && panel.m_EnterGame.GetComponent<UGUIListener>() != null;
            }
        }

        /// <summary>Whether the web login was answered and LoginPanel shows the server list with a server chosen.</summary>
        public static bool ServerListShown
        {
            get
            {
                LoginPanel panel = Panel;
                return panel != null && panel.m_SelectServerObj.activeSelf && !panel.m_LoginPart.activeSelf;
            }
        }

        /// <summary>Types account and password into the login fields and presses enter-game.</summary>
        public static void EnterGame(string account, string password)
        {
            LoginPanel panel = Panel;
            panel.m_AccountInput.text = account;
            panel.m_PasswordInput.text = password;
            Click(panel.m_EnterGame);
        }

        /// <summary>Presses go-to-game on the server list (the chosen server).</summary>
        public static void GotoGame()
        {
            Click(Panel.m_GotoGameBtn);
        }

        /// <summary>A tap on the object: every click handler on it gets the click.</summary>
        public static void Click(GameObject target)
        {
            if (!target.activeInHierarchy) throw new System.InvalidOperationException(target.name + " is not shown");
            foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>())
                handler.OnPointerClick(new PointerEventData(EventSystem.current));
        }
    }
}
