// Replacement for Tacticsoft TableViewCell: the base of a table row's component. Cells made from the
// same prefab share a reuse identifier (the cell class's name).
using UnityEngine;

namespace Tacticsoft
{
	public class TableViewCell : MonoBehaviour
	{
		public virtual string reuseIdentifier {
			get { return GetType().Name; }
		}
	}
}
