namespace FFMS.Entity.User
{
    /// <summary>
    /// 用户实体: one UserInfo row. The data layer hands rows on in DataSets, so no caller sets its
    /// fields yet.
    /// </summary>
    public class UserInfo
    {
    }
}
