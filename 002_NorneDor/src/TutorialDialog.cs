using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial's officer dialog (UI object "Dialog"), opened by UIManager.ShowOfficerPrompt: it
/// shows one of its dialog lines (by number, each a Wars_Values.stringsDic id) said by one of its
/// officers (by number, his portrait). SetDialogBack empties and closes it.
/// </summary>
public class TutorialDialog : MonoBehaviour
{
    public Text Content;
    public Image Officer;
    public int[] DialogStringIDs;
    public Sprite[] OfficerSprites;

    public void ShowDialog(int dialogID, int officerID)
    {
        string line = string.Empty;
        if (dialogID >= 0 && dialogID < DialogStringIDs.Length)
        {
            Wars_Values.stringsDic.TryGetValue(DialogStringIDs[dialogID], out line);
        }
        Content.text = line;
        if (Officer != null)
        {
            bool hasOfficer = officerID >= 0 && officerID < OfficerSprites.Length;
            Officer.gameObject.SetActive(hasOfficer);
            if (hasOfficer)
            {
                Officer.sprite = OfficerSprites[officerID];
            }
        }
    }

    public void SetDialogBack()
    {
        Content.text = string.Empty;
        if (Officer != null)
        {
            Officer.gameObject.SetActive(false);
        }
        gameObject.SetActive(false);
    }
}
