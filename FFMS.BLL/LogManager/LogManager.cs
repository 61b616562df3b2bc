/*
 * Business-layer logging facade that forwards every call to one ILog object, created by
 * DataAccess.CreateLog when the manager is built. Messages can be sent at five levels (info,
 * error, debug, fatal and warn), and each level has an overload that also carries an Exception. A
 * separate call records a user's IP, user id and action. If the factory returns null, every method
 * does nothing, so log calls made without a data layer are dropped without notice.
 */
namespace FFMS.BLL.LogManager
{
    using System;
    using FFMS.DALFactory;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;

    public class LogManager : FFMS.IBLL.LogManager.ILogManager
    {
        /// <summary>
        /// 接口实现
        /// </summary>
        private FFMS.IDAL.Log.ILog _iLog = FFMS.DALFactory.DataAccess.CreateLog();

       
       
        #region ILogManager 成员
        /// <summary>
        /// 获取当前项目源文件的完全合格的名称
        /// </summary>
        public void Start()
        {
            // This class imposes no order between Start, SetCurrentType and the Insert methods;
            // each one only forwards its call.
            if (_iLog != null)
            {
                _iLog.Start();
            }
        }
        /// <summary>
        /// 设置当前日志
        /// </summary>
        /// <param name="currentType">源文件的完全合格的名称</param>
        public void SetCurrentType(Type currentType)
        {
            if (_iLog != null)
            {
                // The Type is handed to ILog unchanged.
                _iLog.SetCurrentType(currentType);
            }
        }
        /// <summary>
        /// 按日志信息,插入日志表中(普通信)
        /// </summary>
        /// <param name="message">日志信息</param>
        public void InsertInfo(object message)
        {
            if (_iLog != null)
            {
                // The message is typed as object, so any value can be passed; this class does not
                // turn it into text.
                _iLog.InsertInfo(message);
            }
        }
        /// <summary>
        /// 按日志信息.插入日志表中(普通信息,记录异常代码)
        /// </summary>
        /// <param name="message">日志信息</param>
        /// <param name="exception">异常代码</param>
        public void InsertInfo(object message, Exception exception)
        {
            if (_iLog != null)
            {
                // The exception is passed separately from the message, so ILog receives both as
                // given.
                _iLog.InsertInfo(message,exception);
            }
        }
        /// <summary>
        /// 按日志信息,插入日志表中(错误信息)
        /// </summary>
        /// <param name="message">日志信息</param>
        public void InsertError(object message)
        {
            if (_iLog != null)
            {
                // Error-level counterpart of InsertInfo, forwarded the same way.
                _iLog.InsertError(message);
            }
        }
        /// <summary>
        ///按日志信息.插入日志表中(错误信息,记录异常代码)
        /// </summary>
        /// <param name="message">日志信息</param>
        /// <param name="exception">异常代码</param>
        public void InsertError(object message, Exception exception)
        {
            if (_iLog != null)
            {
                // Forwards the message and exception unchanged at error level.
                _iLog.InsertError(message,exception);
            }
        }
        /// <summary>
        /// 按日志信息，插入日志表中（调试信息）
        /// </summary>
        /// <param name="message">日志信息</param>
        public void InsertDebug(object message)
        {
            if (_iLog != null)
            {
                // Debug-level forward; no level filtering happens in this class.
                _iLog.InsertDebug(message);
            }
        }
        /// <summary>
        ///按日志信息.插入日志表中(调试信息,记录异常代码)
        /// </summary>
        /// <param name="message">日志信息</param>
        /// <param name="exception">异常代码</param>
        public void InsertDebug(object message, Exception exception)
        {
            if (_iLog != null)
            {
                // Forwards the message and exception unchanged at debug level.
                _iLog.InsertDebug(message,exception);
            }
        }
        /// <summary>
        /// 按日志信息，插入日志表中（危急信息）
        /// </summary>
        /// <param name="message">日志信息</param>
        public void InsertFatal(object message)
        {
            if (_iLog != null)
            {
                // Fatal-level forward; this method does not stop the caller or rethrow.
                _iLog.InsertFatal(message);
            }
        }
        /// <summary>
        ///按日志信息.插入日志表中(危急信息,记录异常代码)
        /// </summary>
        /// <param name="message">日志信息</param>
        /// <param name="exception">异常代码</param>
        public void InsertFatal(object message, Exception exception)
        {
            if (_iLog != null)
            {
                // Forwards the message and exception unchanged at fatal level.
                _iLog.InsertFatal(message,exception);
            }
        }
        /// <summary>
        /// 按日志信息，插入日志表中（警告信息）
        /// </summary>
        /// <param name="message">日志信息</param>
        public void InsertWarn(object message)
        {
            if (_iLog != null)
            {
                // Warn-level forward with the same null guard as the other levels.
                _iLog.InsertWarn(message);
            }
        }
        /// <summary>
        ///按日志信息.插入日志表中(警告信息,记录异常代码)
        /// </summary>
        /// <param name="message">日志信息</param>
        /// <param name="exception">异常代码</param>
        public void InsertWarn(object message, Exception exception)
        {
            if (_iLog != null)
            {
                // Forwards the message and exception unchanged at warn level.
                _iLog.InsertWarn(message,exception);
            }
        }
        #endregion

        #region ILogManager 成员

        /// <summary>
        /// Records a user action rather than a leveled message: the caller supplies the IP as a
        /// string, the user id and an action text.
        /// </summary>
        public void InsertLogInfor(string UserIP, int Use_UserId, string operatorAct)
        {
            if (_iLog != null)
            {
                // All three values are forwarded as given, with no check of the IP format or the
                // user id.
                _iLog.InsertLogInfor(UserIP, Use_UserId, operatorAct);
            }
        }

        #endregion
    }
}
