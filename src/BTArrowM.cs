/*
 * Arrow variant whose impact and drop both end by scheduling DestroyDropedArrow2 on this object
 * one second later through the game controller timer.
 */
using UnityEngine;

public class BTArrowM : BTArrow
{
    #region Unity methods

    protected override void ToExplosion()
    {
        m_renderer.sprite = null;
        BTGameController.Instance.Start_Timer(this.gameObject, "DestroyDropedArrow2", 1.0f);
    }

    protected override void DestroyDropedArrow()
    {
        // Fades alpha to zero over the same one second that the timer waits.
        iTween.ColorTo(this.gameObject, iTween.Hash("a", 0, "time", 1.0f));
        BTGameController.Instance.Start_Timer(this.gameObject, "DestroyDropedArrow2", 1.0f);
    }
    #endregion

    #region Public methods

    #endregion

    #region Private methods

    #endregion
}
