/*
 * Groups the enter, update and exit callbacks of one state; any of them may be null.
 */
using System;
using UnityEngine;

public class BTStateRecord
{
	public System.Action m_EnterState;
	public System.Action m_UpdateState;
	public System.Action m_ExitState;
}
