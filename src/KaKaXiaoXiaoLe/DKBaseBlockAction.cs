using UnityEngine;

namespace KaKaXiaoXiaoLe
{
    #region DKBaseBlockAction //2014年6月9日
    /// <summary>
    /// 积木基础动作
    /// </summary>
    public class DKBaseBlockAction : DKBBaseAction
    {
        /// <summary>
        /// Only forwards to the base class. The empty virtual hooks below let a subclass override
        /// just the block stages it needs.
        /// </summary>
        public override void DoExecute()
        {
            base.DoExecute();
        }

        /// <summary>
        /// 积木生成
        /// </summary>
        public virtual void DoGenerate()
        {
 
        }
        /// <summary>
        /// 积木移动
        /// </summary>
        public virtual void DoMove()
        {
 
        }

        /// <summary>
        /// 积木停止
        /// </summary>
        public virtual void OnStop()
        {
 
        }

        /// <summary>
        /// 积木替换
        /// </summary>
        public virtual void DoReplace()
        {
 
        }
        /// <summary>
        /// 调用
        /// </summary>
        public virtual void Do()
        {
 
        }
    }
    #endregion

}
