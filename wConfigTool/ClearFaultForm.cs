namespace wConfigTool
{
    /// <summary>
    /// 清除故障时的设备列表界面(界面10) 与界面4相同 由MyGlobalVar.SelClearFault区分
    /// </summary>
    public class ClearFaultForm : OutDeviceList
    {
    }
}
