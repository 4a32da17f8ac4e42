/*
 * Base type for the update callback arguments; it holds the operation state that the subclasses
 * extend.
 */
using SmartUpdateClient.Enums;

namespace SmartUpdateClient.EventAgrs
{
    /// <summary>
    /// 更新回调参数
    /// </summary>
    public class UpdateArgs
    {
        /// <summary>
        /// Leaves UpdateOperateType at the enum's default value.
        /// </summary>
        public UpdateArgs()
        {
        }

        public UpdateArgs(UpdateOperateState updateOperateType)
        {
            UpdateOperateType = updateOperateType;
        }

        /// <summary>
        /// 更新操作状态
        /// </summary>
        public UpdateOperateState UpdateOperateType { get; set; }
    }
}
