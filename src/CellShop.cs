/*
 * Table row holding an array of CellShopPart slots, each of which renders one shop item.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

public class CellShop : TableViewCell {

	public	CellShopPart[]		_parts;
}
