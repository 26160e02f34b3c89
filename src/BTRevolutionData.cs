/*
 * Collects the inputs of one revolution: a target id, material ids keyed by slot index, and a
 * running medal total per token type. The totals start at zero and are reset in place, so a caller
 * holding a total sees each reset.
 */
using System.Collections.Generic;

public class BTRevolutionData
{
    private const int MedalTypeCount = 14;

    public uint _targetId;
	private Dictionary<int, uint> _materials;	// index, id
    private BTDouble[] _totalMedals;   // medal type(TOKEN), amount

    public BTRevolutionData( )
    {
        _materials = new Dictionary<int, uint>();
        _totalMedals = new BTDouble[MedalTypeCount];
        for( int i = 0; i < MedalTypeCount; ++i ) {
            _totalMedals[ i ] = new BTDouble( 0 );
        }
    }

    public void Clear( )
    {
        _targetId = 0;
		_materials.Clear();

        for( int i = 0; i < MedalTypeCount; ++i ) {
            _totalMedals[ i ].AssignIntNum(0);
        }
    }

    public void AddRevMaterial(int index, uint id)
    {
        // Add throws if the index already holds a material; ChangeRevMaterial inserts or replaces.
        _materials.Add(index, id);
    }

    public void ChangeRevMaterial(int index, uint id)
    {
        _materials[index] = id;
    }

    public void ClearMedal()
    {
        for (int i = 0; i < MedalTypeCount; ++i)
        {
            _totalMedals[i].AssignIntNum(0);
        }
    }

    public void AddMedals(TOKEN token, BTDouble medal)
    {
        // Adding 5 then 3 for one token gives 8 until cleared.
        _totalMedals[(int)token].Add(medal);
    }


	public Dictionary<int, uint> GetMaterials()
	{
		// Returns the live dictionary, so caller edits change this object.
		return _materials;
	}

	public int CountMaterials()
	{
		return _materials.Count;
	}
    public BTDouble GetTotalMedals(int token)
    {
        return _totalMedals[token];
    }

    public uint GetRevMaterialIdFromIndex(int index)
    {
        if (_materials.ContainsKey(index))
        {
            return _materials[index];
        }

        // Zero means no material at that index.
        return 0;
    }

}
