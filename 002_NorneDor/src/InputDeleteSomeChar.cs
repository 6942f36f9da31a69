/*
 * Blocks the characters listed in m_DeleteChars from being typed into an InputField. Each change
 * of the field's value raises EventClass.OnInputChange(1).
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InputDeleteSomeChar : MonoBehaviour
{
    public InputField m_InputField;
    public List<char> m_DeleteChars;

    void Awake()
    {
        //delegate delete char.
        m_InputField.onValidateInput += OnValidateInput;
        m_InputField.onValueChange.AddListener((a) =>
        {
            ValueChangeCheck();
        });
    }

    char OnValidateInput(string text, int charIndex, char addedChar)
    {
        // Returning '\0' tells the InputField to drop the typed character. Any other character
        // passes through unchanged.
        if (m_DeleteChars.Exists(t => t == addedChar)) {
            return '\0';
        }
        else {
            return addedChar;
        }
    }

    void ValueChangeCheck()
    {
        EventClass.OnInputChange(1);
    }

    void OnDestroy()
    {
        m_InputField.onValidateInput -= OnValidateInput;
        m_InputField.onValueChange.RemoveListener((a) =>
        {
            ValueChangeCheck();
        });
    }
}
