namespace wConfigTool
{
    /// <summary>
    /// 清除故障时选择网卡的界面(界面9) 与界面3相同 由MyGlobalVar.SelClearFault区分
    /// </summary>
    public class UserSelClearFault : UserSelApForm
    {
    }
}
