/*
 * Pairs a gear status with a relic id, keeping the id only when the status is EQUIPED and storing
 * 0 for every other status.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Tacticsoft;

public class BTGearRelic
{
    public STATUS_GEAR _statusGear;
    public uint _idRelic;

    public BTGearRelic(STATUS_GEAR statusGear, uint idRelic)
    {
        _statusGear = statusGear;
        if(statusGear == STATUS_GEAR.EQUIPED)
            _idRelic = idRelic;
        else
            _idRelic = 0;
    }
}
