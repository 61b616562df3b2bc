using System;

namespace FFMS.IDAL.Log
{
    /// <summary>
    /// 日志接口
    /// </summary>
    public interface ILog
    {
        /// <summary>
        /// 启动记载日志功能，在程序开始处调用此方法
        /// </summary>
        void Start();

        /// <summary>
        /// 设置当前类
        /// </summary>
        void SetCurrentType(Type currentType);

        /// <summary>
        /// 写入信息
        /// </summary>
        void InsertInfo(object message);

        /// <summary>
        /// 写入信息同时带有异常
        /// </summary>
        void InsertInfo(object message, Exception exception);

        /// <summary>
        /// 错误信息
        /// </summary>
        void InsertError(object message);

        /// <summary>
        /// 写入错误信息同时带有异常
        /// </summary>
        void InsertError(object message, Exception exception);

        /// <summary>
        /// 写入调试信息
        /// </summary>
        void InsertDebug(object message);

        /// <summary>
        /// 写入调试信息同时带有异常
        /// </summary>
        void InsertDebug(object message, Exception exception);

        /// <summary>
        /// 写入严重错误信息
        /// </summary>
        void InsertFatal(object message);

        /// <summary>
        /// 写入严重错误信息同时带有异常
        /// </summary>
        void InsertFatal(object message, Exception exception);

        /// <summary>
        /// 写入警告信息
        /// </summary>
        void InsertWarn(object message);

        /// <summary>
        /// 写入警告信息同时带有异常
        /// </summary>
        void InsertWarn(object message, Exception exception);

        /// <summary>
        /// 数据库记载日志
        /// </summary>
        void InsertLogInfor(string UserIP, int Use_UserId, string operatorAct);
    }
}
