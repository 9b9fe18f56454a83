using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Class containing extension method for UnityEngine.UI.InputField
/// </summary>
public static class InputFieldExtension
{
    /// <summary>
    /// isPassword has no effect; only the text is set.
    /// </summary>
    public static void SetText(this InputField inputfield, string value, bool isPassword = false)
    {
        inputfield.text = value;
    }

    /// <summary>
    /// Validates the no new line.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <param name="charIndex">Index of the character.</param>
    /// <param name="addedChar">The added character.</param>
    /// <returns></returns>
    public static char ValidateNoNewLine(string text, int charIndex, char addedChar)
    {
        // Tabs are blocked as well as CR and LF, so pasted or typed tab characters are rejected
        // too.
        if ('\n'.Equals(addedChar) || '\t'.Equals(addedChar) || '\r'.Equals(addedChar))
        {
            // Returning '\0' tells InputField to drop the character.
            return '\0';
        }
        return addedChar;
    }
}
