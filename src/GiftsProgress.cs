/*
 * Serializable holder for two lists of gift identifier strings, a pending queue and the claimed
 * ones, with no logic of its own.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GiftsProgress
{
    private List<string> giftsQueue = new List<string>();
    private List<string> claimedGifts = new List<string>();

    #region public fields

    public List<string> ClaimedGifts
    {
        get { return claimedGifts; }
        set { claimedGifts = value; }
    }

    public List<string> GiftsQueue
    {
        get { return giftsQueue; }
        set { giftsQueue = value; }
    }

    #endregion
}
