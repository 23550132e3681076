/// <summary>
/// Plain storage record for one collectible reward: identifiers, type and group, amount, a weight
/// that TrophyManager uses for weighted random picks, and the street from which it becomes
/// available. ToString prints every field except the group and the unlock street.
/// </summary>
public class Trophy: IStorageItem {
    private string uid;
    private string resourceUid;
    private TrophyType trophyType;
    private TrophyGroupType trophyGroupType;
    private int amount;
    private float weight;
    private int unlockedAtStreet;

    public TrophyGroupType TrophyGroupType { get{return trophyGroupType;} set {trophyGroupType = value;} }
    public int UnlockedAtStreet { get{return unlockedAtStreet;} set {unlockedAtStreet = value;} }
    public string Uid { get{return uid;} set {uid = value;} }
    public string ResourceUid { get{return resourceUid;} set {resourceUid = value;} }
    public int Amount { get{return amount;} set {amount = value;} }
    public float Weight { get{return weight;} set {weight = value;} }
    public TrophyType TrophyType { get{return trophyType;} set {trophyType = value;} }

    public override string ToString() {
        return string.Format ("[Trophy: Uid={0}, ResourceUid={1}, Amount={2}, Weight={3}, TrophyType={4}]", Uid, ResourceUid, Amount, Weight, TrophyType);
    }
    
}
