/// <summary>
/// Constants for creating SoundItemVO.uid
/// </summary>
public class SoundUid
{
    /// <summary>
    /// Const values are copied into compiled callers, so changing a key needs every assembly that
    /// uses it rebuilt.
    /// </summary>
    public const string CityNYAmbientUid = "sound.city.ny.ambient";
    public const string RegionUnlocked = "sound.region.unlocked";
    public const string EnergyBarCharge = "sound.energy.charge";
    /// <summary>
    /// The only key here under the music prefix rather than sound.
    /// </summary>
    public const string MusicGameplayMain = "music.gameplay.1";
    public const string CrossWalkStart = "sound.crosswalk.start";
    public const string OrderDelivered = "sound.order.delivered";

    /// <summary>
    /// Keys for spawn sounds share the sound.spawn prefix.
    /// </summary>
    public const string SpawnElvis = "sound.spawn.elvis";
    public const string SpawnMask = "sound.spawn.mask";
    public const string SpawnPoliceman = "sound.spawn.policeman";
    public const string SpawnSwat = "sound.spawn.swat";
    public const string SpawnTaxi = "sound.spawn.taxi";
    public const string SpawnTruck = "sound.spawn.truck";

    /// <summary>
    /// Despite the Spawn prefix in their names, the hotdog, carnival and road repair keys sit under
    /// sound.bonus.
    /// </summary>
    public const string SpawnHotdog = "sound.bonus.hotdog";
    public const string CharacterMove = "sound.character.move";
    public const string CharacterStop = "sound.character.stop";
    public const string SpawnCarnival = "sound.bonus.carnival";
    public const string SpawnRoadRepair = "sound.bonus.roadrepair";

    public const string RobotCrash = "sound.robot.crash";
    public const string RobotMove = "sound.robot.move";
    public const string RobotSpawn = "sound.robot.spawn";

    public const string UnitDamage = "sound.unit.damage";
    public const string AmbulanceCome = "sound.ambulance.come";

    public const string TimeCountdown = "sound.time.countdown";

    /// <summary>
    /// UI keys share the sound.ui prefix; PoliceWarningCome, listed among them, does not.
    /// </summary>
    public const string UIClick = "sound.ui.button.click";
    public const string UICashChanged = "sound.ui.cash.changed";
    public const string UIDialogues = "sound.ui.dialogues";
    public const string UILevelUp = "sound.ui.levelup";
    public const string PoliceWarningCome = "sound.police.come";

    public const string UIExpCounter = "sound.ui.exp.counter";
    /// <summary>
    /// Key uses plural coins while the constant name is singular.
    /// </summary>
    public const string TrophyCoin = "sound.trophy.coins";
}
