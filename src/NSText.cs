/*
 * Exposes a TMP text component's string through the INSText Text property, reading and writing it
 * directly.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NSText : MonoBehaviour, INSText
{
    [SerializeField]
    private TMP_Text textView;

    public string Text
    {
        get
        {
            return textView.text;
        }

        set
        {
            textView.text = value;
        }
    }
}
