/*
 * Table row holding an array of CellPartRelicInven parts; the parts do the displaying.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

public class CellRelicInven : TableViewCell {

	public	CellPartRelicInven[]	_parts;
}
