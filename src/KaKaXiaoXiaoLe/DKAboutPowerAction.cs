/*
 * Talent action whose DoExecute does nothing, leaving all other hooks at base behaviour.
 */
namespace KaKaXiaoXiaoLe
{
    using UnityEngine;

    #region DKAboutPowerAction //2014年8月10日
    public class DKAboutPowerAction : DKBBaseAction
    {
        public override void DoExecute()
        {

        }
    }
    #endregion
}
