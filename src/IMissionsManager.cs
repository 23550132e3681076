/*
 * Tracks active missions: it loads them from saved progress, completes one and returns a mission,
 * lists and claims the ones ready to claim, and looks missions up by uid.
 */
using System.Collections.Generic;

public interface IMissionsManager
{
    List<Mission> ActiveMissions { get; }

    List<Mission> GetMissionsForClaim();

    int GetTotalMissionsCount();

    Mission CompleteMission(Mission prevMission);

    void LoadActiveMissions(MissionsProgress missionsProgress);

    Mission GetMissionInfo(string missionUid);

    void ClaimMission(Mission mission);
}
