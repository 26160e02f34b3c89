using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.SocialPlatforms;

public class BTAllyController {

    public void initInfo(int numTroop){

    }
    /// <summary>
    /// u vs you target.. 자신이 어떤 깍두기인지 모르니... 
    /// 셀프체크도 풀어준다..
    /// -1 : 적군
    /// 0 : 모름
    /// 1 : 아군
    /// </summary>
    /// <param name="me"></param>
    /// <param name="you"></param>
    /// <returns></returns>
    public int GetAllyState(BTBase me, BTBase you) {
        // If either side is null the answer is 0, meaning unknown, not enemy.
        if (me == null || you == null)
        {
            return 0;
        }

        // Only the ally index decides the result, so comparing an object with itself gives 1.
        if (me.GetAllyIndex() != you.GetAllyIndex())
        {
            return -1;
        }
        else
        {
            return 1;
        }
    }

}
