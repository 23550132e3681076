/*
 * Tags a TMP text with an integer group id so NSTextGroupScaler can give every text sharing that
 * id one common font size.
 */
using TMPro;
using UnityEngine;

public class NSTextGroup : MonoBehaviour {

    [SerializeField]
    private int groupId;

    [SerializeField]
    private TMP_Text text;

    public TMP_Text Text
    {
        get
        {
            return text;
        }

        set
        {
            text = value;
        }
    }

    public int GroupId
    {
        get
        {
            return groupId;
        }

        set
        {
            groupId = value;
        }
    }
}
