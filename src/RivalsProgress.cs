/*
 * Serializable holder for a list of int region identifiers, with no logic of its own.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class RivalsProgress
{
    private List<int> kickedAwayRegions = new List<int>();

    #region public fields

    public List<int> KickedAwayRegions
    {
        get { return kickedAwayRegions; }
        set { kickedAwayRegions = value; }
    }

    #endregion
}
