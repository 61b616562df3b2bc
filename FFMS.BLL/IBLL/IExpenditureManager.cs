namespace FFMS.IBLL.ExpenditureManager
{
    using System.Collections;
    using System.Data;

    /// <summary>
    /// 费用类型管理接口
    /// </summary>
    public interface IExpenditureManager
    {
        /// <summary>
        /// 查询所有
        /// </summary>
        DataSet GetAllExpenditureInfo(int famillyId);

        /// <summary>
        /// 查询所有分页
        /// </summary>
        DataSet GetAllExpenditureInfo(int famillyId, int pageIndex, int pageSize);

        /// <summary>
        /// 查询总数
        /// </summary>
        int GetAllExpenditureCount(int famillyId);

        /// <summary>
        /// 按费用类型代码查询一条记录(修改页面用)
        /// </summary>
        IList GetExpenditureInfo(int expenditureId);

        /// <summary>
        /// 查询顶级费用类型
        /// </summary>
        DataSet GetAllParentExpenditureInfo(int famillyId);

        /// <summary>
        /// 按家庭代码与顶级费用代码查询费用类型
        /// </summary>
        DataSet GetChildExpenditureInfo(int famillyId, int expenditureParentId);

        /// <summary>
        /// 是否存在
        /// </summary>
        bool isExist(int expenditureId);

        /// <summary>
        /// 是否是父类
        /// </summary>
        bool isParent(int expenditureId);

        /// <summary>
        /// 添加
        /// </summary>
        int Add(int fam_FamilyId, string expenditureName, int expenditureType, int expenditureParentId);

        /// <summary>
        /// 删除
        /// </summary>
        int Delete(IList expenditureIdList);

        /// <summary>
        /// 修改
        /// </summary>
        int Update(int expenditureId, int fam_FamilyId, string expenditureName,
            int expenditureType, int expenditureParentId, int expenditureStatusFlag);
    }
}
