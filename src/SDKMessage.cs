/// <summary>
/// Message name constants for SDK communication. EXIST matches the Exist method name called on the
/// Java instance.
/// </summary>
public class SDKMessage
{
    /// <summary>
    /// 设置SDK类型
    /// </summary>
    public const string SET_SDK_TYPE = "SetSdkType";

    /// <summary>
    /// 初始化SDK
    /// </summary>
    public const string INIT_SDK = "InitSdk";

    /// <summary>
    /// 登录
    /// </summary>
    public const string LOGIN = "Login";
    /// <summary>
    /// 充值
    /// </summary>
    public const string PAY = "Pay";

    /// <summary>
    /// 刷log
    /// </summary>
    public const string LOG_MESSAGE = "LogMessage";
    /// <summary>
    /// 发送验证
    /// </summary>
    public const string SEND_VALIDATING = "SendValidating";

    /// <summary>
    /// 打开loading
    /// </summary>
    public const string OPEN_LOADING = "OpenLoading";
    /// <summary>
    /// 关闭loading
    /// </summary>
    public const string CLOSE_LOADING = "CloseLoading";

    /// <summary>
    /// 退出程序
    /// </summary>
    public const string EXIST = "Exist";
}
