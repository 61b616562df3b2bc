using System;
using System.Collections.Generic;
using FFMS.IDAL.Log;
using log4net;
using System.Reflection;
using FFMS.Common;
namespace FFMS.DAL.Log
{
    /// <summary>
    /// 文件记载日志
    /// </summary>
    public class Log : FFMS.IDAL.Log.ILog
    {
        #region 字段
        /// <summary>
        /// Field initializer. The declaring type here is Log itself, so the parameterless
        /// constructor names the logger after this class.
        /// </summary>
        private log4net.ILog _log = null;
        private Type _currentType = MethodBase.GetCurrentMethod().DeclaringType;
        #endregion
        #region 构造函数

        /// <summary>
        /// 带参量构造函数
        /// </summary>
        /// <param name="currentType">当前类的类型</param>
        public Log(Type currentType)
        {
            // Runs after the field initializers, so the given type replaces the default and a
            // logger named after it is fetched.
            this.CurrentType = currentType;
        }
        /// <summary>
        /// 无参量构造函数
        /// </summary>
        public Log()
        {
            _log = LogManager.GetLogger(_currentType);
        }
        #endregion
        #region 属性
        /// <summary>
        /// 设置当前类
        /// </summary>
        private Type CurrentType
        {
            // Every assignment fetches a fresh logger, so all later writes go out under the new
            // name.
            set
            {
                _currentType = value;
                _log = LogManager.GetLogger(_currentType);
            }
        }
        #endregion
        #region ILog 接口成员
        /// <summary>
        /// 启动记载日志功能，在程序开始处调用此方法
        /// </summary>
        public void Start()
        {
            // Loads the log4net settings from the application configuration file. Until this runs,
            // log4net has no appenders and messages go nowhere, so call it once at start-up.
            log4net.Config.XmlConfigurator.Configure();
        }
        /// <summary>
        /// 设置当前类
        /// </summary>
        /// <param name="currentType">当前类的类型</param>
        public void SetCurrentType(Type currentType)
        {
            // Lets one instance switch its logger name between callers.
            CurrentType = currentType;
        }
        /// <summary>
        /// 写入信息
        /// </summary>
        /// <param name="message">内容</param>
        public void InsertInfo(object message)
        {
            _log.Info(message);
        }
        /// <summary>
        /// 写入信息同时带有异常
        /// </summary>
        /// <param name="message">内容</param>
        /// <param name="exception">异常</param>
        public void InsertInfo(object message, Exception exception)
        {
            _log.Info(message, exception);
        }
        /// <summary>
        /// 错误信息
        /// </summary>
        /// <param name="message">内容</param>
        public void InsertError(object message)
        {
            _log.Error(message);
        }
        /// <summary>
        /// 写入错误信息同时带有异常
        /// </summary>
        /// <param name="message">内容</param>
        /// <param name="exception">异常</param>
        public void InsertError(object message, Exception exception)
        {
            _log.Error(message, exception);
        }
        /// <summary>
        /// 写入调试信息
        /// </summary>
        /// <param name="message">内容</param>
        public void InsertDebug(object message)
        {
            _log.Debug(message);
        }
        /// <summary>
        /// 写入调试信息同时带有异常
        /// </summary>
        /// <param name="message">内容</param>
        /// <param name="exception">异常</param>
        public void InsertDebug(object message, Exception exception)
        {
            _log.Debug(message, exception);
        }
        /// <summary>
        /// 写入严重错误信息
        /// </summary>
        /// <param name="message">内容</param>
        public void InsertFatal(object message)
        {
            _log.Fatal(message);
        }
        /// <summary>
        /// 写入严重错误信息同时带有异常
        /// </summary>
        /// <param name="message">内容</param>
        /// <param name="exception">异常</param>
        public void InsertFatal(object message, Exception exception)
        {
            _log.Fatal(message, exception);
        }
        /// <summary>
        /// 写入警告信息
        /// </summary>
        /// <param name="message">内容</param>
        public void InsertWarn(object message)
        {
            _log.Warn(message);
        }
        /// <summary>
        /// 写入警告信息同时带有异常
        /// </summary>
        /// <param name="message">内容</param>
        /// <param name="exception">错误</param>
        public void InsertWarn(object message, Exception exception)
        {
            _log.Warn(message, exception);
        }
        /// <summary>
        /// 数据库记载日志
        /// </summary>
        /// <param name="UserIP">Client IP</param>
        /// <param name="Use_UserId">用户Id</param>
        /// <param name="operatorAct">做出的动作</param>

        public void InsertLogInfor(string UserIP, int Use_UserId, string operatorAct)
        {
            // Writes a row to the LogInfo table instead of going through log4net, so it does not
            // depend on Start.
            DalHelp dalHelp = new DalHelp();
            Dictionary<string, string> sqlParam = new Dictionary<string, string>();
            sqlParam.Add("@UserID", Use_UserId.ToString());
            sqlParam.Add("@OperatIP", UserIP);
            sqlParam.Add("@OperatMess", operatorAct);
            dalHelp.ExecuteNonQuery("insert into LogInfo(Use_UserId,OperationIp,OperationMessage) values(@UserID,@OperatIP,@OperatMess)", sqlParam);
        }
        #endregion
    }
}
