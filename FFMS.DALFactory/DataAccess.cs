/*
 * Builds data-access objects by reflection, so callers depend only on the IDAL interfaces and the
 * concrete data layer is picked by configuration. The assembly name is read once from the "DAL"
 * app setting. Each Create method loads that assembly, instantiates the class named by that name
 * plus a fixed suffix, and casts it to the matching interface.
 */
using System.Reflection;
using System.Configuration;

namespace FFMS.DALFactory
{
    public sealed class DataAccess
    {
        /// <summary>
        /// If the "DAL" key is missing, ToString on null throws during type initialization, so the
        /// first call to any Create method fails with TypeInitializationException.
        /// </summary>
        private static readonly string path = ConfigurationManager.AppSettings["DAL"].ToString();

        /// <summary>
        /// Private constructor: the class is used only through its static methods.
        /// </summary>
        private DataAccess()
        { }

        #region User
        /// <summary>
        /// Create data access instance 
        /// </summary>
        public static FFMS.IDAL.User.IUser CreateUser()
        {
            // For example, a path of "FFMS.DAL" gives the type name "FFMS.DAL.User.User".
            string ClassNamespace = path + ".User.User";
            Assembly objAssembly = Assembly.Load(path);
            // Passing true makes the type-name lookup ignore case, unlike the other Create
            // methods.
            object objType = objAssembly.CreateInstance(ClassNamespace, true);
            return (FFMS.IDAL.User.IUser)objType;
        }
        #endregion


        #region Expenditure
        /// <summary>
        /// Create data access instance 
        /// </summary>
        public static FFMS.IDAL.Expenditure.IExpenditure CreateExpenditure()
        {
            string ClassNamespace = path + ".Expenditure.Expenditure";
            // Case-sensitive lookup; if no type matches, CreateInstance returns null and the cast
            // hands null to the caller.
            object objType = Assembly.Load(path).CreateInstance(ClassNamespace);
            return (FFMS.IDAL.Expenditure.IExpenditure)objType;
        }
        #endregion


        #region Books
        /// <summary>
        /// Create data access instance 
        /// </summary>
        public static FFMS.IDAL.Books.IBooks CreateBooks()
        {
            string ClassNamespace = path + ".Books.Books";
            object objType = Assembly.Load(path).CreateInstance(ClassNamespace);
            return (FFMS.IDAL.Books.IBooks)objType;
        }
        #endregion


        #region Log
        /// <summary>
        /// Create data access instance 
        /// </summary>
        public static FFMS.IDAL.Log.ILog CreateLog()
        {
            string ClassNamespace = path + ".Log.Log";
            object objType = Assembly.Load(path).CreateInstance(ClassNamespace);
            return (FFMS.IDAL.Log.ILog)objType;
        }
        #endregion


        #region Permission
        /// <summary>
        /// Create data access Instance
        /// </summary>
        public static FFMS.IDAL.Permission.IPermission CreatePermission()
        {
            string ClassNamespace = path + ".Permission.Permission";
            object objType = Assembly.Load(path).CreateInstance(ClassNamespace);
            return (FFMS.IDAL.Permission.IPermission)objType;
        }
        #endregion


        #region Report
        /// <summary>
        /// Create data access Instance
        /// </summary>
        public static FFMS.IDAL.Report.IReport CreateReport()
        {
            string ClassNamespace = path + ".Report.Report";
            // Assembly.Load runs on every call, but after the first load it returns the assembly
            // already loaded.
            object objType = Assembly.Load(path).CreateInstance(ClassNamespace);
            return (FFMS.IDAL.Report.IReport)objType;
        }
        #endregion

    }
}
