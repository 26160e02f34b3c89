/*
 * Table view row cell that exposes a name label and left and right buttons for other code to fill.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;
using Akamon;

public class CellItem : TableViewCell
{

    public Text _nameT;
    public Button _btnLeft;
    public Button _btnRight;
}
