using UnityEngine;

/// <summary>
/// Base of the UI panels: showing or hiding a panel goes through SetVisible, which panels override
/// to refresh their content when shown.
/// </summary>
public class BaseUIClass : MonoBehaviour
{
    public virtual void SetVisible(bool isVisible)
    {
        gameObject.SetActive(isVisible);
    }
}
