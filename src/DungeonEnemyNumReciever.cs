/*
 * Shows a dungeon enemy count on its Text. Regist must come before NotifyNum, because Regist
 * caches the Text that NotifyNum writes to.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class DungeonEnemyNumReciever : MonoBehaviour 
{
    private Text _txtNum;

    public void Regist(int index)
    {
        _txtNum = GetComponent<Text>();
        BTGameController.Instance.m_dungeonC.RegistRecievr_EnemyNum(index, gameObject);
    }

    public void NotifyNum(object num)
    {
        // Convert.ToInt32 accepts boxed numbers or numeric strings and throws if the value cannot
        // be converted.
        int iNum = Convert.ToInt32(num);
        _txtNum.text = string.Format("{0}", iNum);
    }

}
