/*
 * Gives every text in a group the smallest font size that TMP auto-sizing picks for any active
 * member, so grouped labels match. Groups come from the serialized array, or from active child
 * NSTextGroup components when it is empty, and are cached by group id. Enabling the component
 * schedules one resize in the next LateUpdate; UpdateSize can also be run from the context menu.
 */
using System.Collections.Generic;
using UnityEngine;

public class NSTextGroupScaler : MonoBehaviour
{
    [SerializeField]
    private NSTextGroup[] textGroups;

    private Dictionary<int, List<NSTextGroup>> cachedTextGroups = new Dictionary<int, List<NSTextGroup>>();

    /// <summary>
    /// Set by OnEnable and cleared in LateUpdate, so each enable triggers one resize.
    /// </summary>
    private bool isNeedToUpdate;

    public NSTextGroup[] TextGroups
    {
        get
        {
            return textGroups;
        }

        set
        {
            textGroups = value;
        }
    }

    public Dictionary<int, List<NSTextGroup>> CachedTextGroups
    {
        get
        {
            return cachedTextGroups;
        }

        set
        {
            cachedTextGroups = value;
        }
    }

    [ContextMenu("UpdateSize")]
    public virtual void UpdateSize()
    {
        CacheGroups();
        foreach (KeyValuePair<int, List<NSTextGroup>> groupTypeItem in cachedTextGroups)
        {
            var minFont = GetMinSize(groupTypeItem.Value);
            // MaxValue means no member of the group is active, so the group is left untouched.
            if (minFont == float.MaxValue)
            {
                continue;
            }

            for (int i = 0; i < groupTypeItem.Value.Count; i++)
            {
                groupTypeItem.Value[i].Text.fontSize = minFont;
            }
        }
    }

    protected virtual void CacheGroups()
    {
        if (textGroups == null || textGroups.Length <= 0)
        {
            textGroups = GetComponentsInChildren<NSTextGroup>(false);// we get all active childs
        }

        // Filled only while empty, so texts added after the first call are ignored unless
        // CachedTextGroups is reset.
        if (cachedTextGroups.Count <= 0)
        {
            for (int i = 0; i < textGroups.Length; i++)
            {
                var groupId = textGroups[i].GroupId;
                if (!cachedTextGroups.ContainsKey(groupId))
                {
                    cachedTextGroups.Add(groupId, new List<NSTextGroup>());
                }

                cachedTextGroups[groupId].Add(textGroups[i]);
            }
        }
    }

    protected virtual void OnEnable()
    {
        isNeedToUpdate = true;
    }

    protected virtual void LateUpdate()
    {
        if (isNeedToUpdate)
        {
            isNeedToUpdate = false;
            UpdateSize();
        }
    }

    protected virtual float GetMinSize(List<NSTextGroup> groups)
    {
        var minFont = float.MaxValue;
        for (int i = 0; i < groups.Count; i++)
        {
            if (groups[i].gameObject.activeSelf)
            {
                // Auto-sizing is turned on and the mesh rebuilt so fontSize holds the size TMP
                // fits to the box, then turned off so the shared size set later stays fixed.
                groups[i].Text.enableAutoSizing = true;
                groups[i].Text.ForceMeshUpdate();
                if (groups[i].Text.fontSize < minFont)
                {
                    var dx = groups[i].Text.GetPreferredValues(groups[i].Text.text);
                    minFont = groups[i].Text.fontSize;
                }

                groups[i].Text.enableAutoSizing = false;
            }
        }

        return minFont;
    }
}
