/*
 * Data row for a magic entry: index, open value, starting cost and per-unit cost, all set by the
 * constructor.
 */
using UnityEngine;

public class BTParamMagic  {
	public int _index;
	public int _open;
	public int _costStart;
	public int _costUnit;

	public BTParamMagic(int index, int open, int costStart, int costUnit){
		_index = index;
		_open = open;
		_costStart = costStart;
		_costUnit = costUnit;
	}

}
