namespace FFMS.IBLL.LogManager
{
    using System;

    /// <summary>
    /// 日志管理接口
    /// </summary>
    public interface ILogManager
    {
        /// <summary>
        /// 启动日志
        /// </summary>
        void Start();

        /// <summary>
        /// 设置当前日志
        /// </summary>
        void SetCurrentType(Type currentType);

        /// <summary>
        /// 普通信息
        /// </summary>
        void InsertInfo(object message);

        /// <summary>
        /// 普通信息,记录异常代码
        /// </summary>
        void InsertInfo(object message, Exception exception);

        /// <summary>
        /// 错误信息
        /// </summary>
        void InsertError(object message);

        /// <summary>
        /// 错误信息,记录异常代码
        /// </summary>
        void InsertError(object message, Exception exception);

        /// <summary>
        /// 调试信息
        /// </summary>
        void InsertDebug(object message);

        /// <summary>
        /// 调试信息,记录异常代码
        /// </summary>
        void InsertDebug(object message, Exception exception);

        /// <summary>
        /// 危急信息
        /// </summary>
        void InsertFatal(object message);

        /// <summary>
        /// 危急信息,记录异常代码
        /// </summary>
        void InsertFatal(object message, Exception exception);

        /// <summary>
        /// 警告信息
        /// </summary>
        void InsertWarn(object message);

        /// <summary>
        /// 警告信息,记录异常代码
        /// </summary>
        void InsertWarn(object message, Exception exception);

        /// <summary>
        /// 记录用户操作(日志表)
        /// </summary>
        void InsertLogInfor(string UserIP, int Use_UserId, string operatorAct);
    }
}
