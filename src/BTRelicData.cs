/*
 * Extends BTItem with a relic's gear slot, token, cost, per-upgrade cost and effect, all set once
 * by the constructor and kept public.
 */
using UnityEngine;

public class BTRelicData : BTItem
{
    public Defs.GEAR_INDEX _gearIndex;
    public TOKEN _token;
    public BTDouble _cost;
    public BTDouble _unitCostUpgrade;
    public BTItemEffect _effect;
    /// <summary>
    /// Shared item fields go to BTItem; the rest are assigned as given, with no null checks.
    /// </summary>
    public BTRelicData(
    	uint id,
    	int index,
    	int rank,
    	int reinforce,
    	bool isOnDeck,
    	Defs.GEAR_INDEX gearIndex,
    	TOKEN token0,
    	BTDouble cost,
    	BTDouble unitCostUpgrade,
    	BTItemEffect effect0
    )
    	: base(id, index, rank, reinforce, isOnDeck)
    {
    	_gearIndex = gearIndex;
    	_rank = rank;
    	_token = token0;
    	_cost = cost;
    	_unitCostUpgrade = unitCostUpgrade;
    	_effect = effect0;
    }

}
