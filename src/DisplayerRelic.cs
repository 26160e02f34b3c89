/*
 * Reuses DisplayerItem's text references for relics without adding members.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayerRelic : DisplayerItem {

}
