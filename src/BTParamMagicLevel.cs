/*
 * Data row holding an index and three integer parameters, all copied in by the constructor.
 */
using UnityEngine;

public class BTParamMagicLevel  {
	public int _index;
	public int _param0;
	public int _param1;
	public int _param2;

	public BTParamMagicLevel(int index, int param0, int param1, int param2){
		_index = index;
		_param0 = param0;
		_param1 = param1;
		_param2 = param2;
	}

}
