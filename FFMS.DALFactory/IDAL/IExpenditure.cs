using System.Collections;
using System.Data;

namespace FFMS.IDAL.Expenditure
{
    /// <summary>
    /// 费用类型数据访问接口
    /// </summary>
    public interface IExpenditure
    {
        /// <summary>
        /// 获得家庭所有的支出信息
        /// </summary>
        DataSet GetAllExpenditureInfo(int famillyId);

        /// <summary>
        /// 获得家庭所有的支出信息(分页)
        /// </summary>
        DataSet GetAllExpenditureInfo(int famillyId, int pageIndex, int pageSize);

        /// <summary>
        /// 获得支出类别数量
        /// </summary>
        int GetAllExpenditureCount(int famillyId);

        /// <summary>
        /// 通过ID获得支出信息
        /// </summary>
        DataSet GetExpenditureInfo(int expenditureId);

        /// <summary>
        /// 获得根级支出信息
        /// </summary>
        DataSet GetAllParentExpenditureInfo(int famillyId);

        /// <summary>
        /// 获得子级支出信息
        /// </summary>
        DataSet GetChildExpenditureInfo(int famillyId, int expenditureParentId);

        /// <summary>
        /// 判断支出类别是否存在
        /// </summary>
        bool isExist(int expenditureId);

        /// <summary>
        /// 此支出类别是否是父级支出类别
        /// </summary>
        bool isParent(int expenditureId);

        /// <summary>
        /// 增加支出类别
        /// </summary>
        int Add(int fam_FamilyId, string expenditureName, int expenditureType, int expenditureParentId);

        /// <summary>
        /// 删除支出类别
        /// </summary>
        int Delete(IList expenditureIdList);

        /// <summary>
        /// 修改支出类别
        /// </summary>
        int Update(int expenditureId, int fam_FamilyId, string expenditureName, int expenditureType, int expenditureParentId, int expenditureStatusFlag);
    }
}
