/// <summary>
/// Purchase details that GoPay packs into a JSON map for native payment.
/// </summary>
public class SDKPayData
{
    public string subgjectName;
    public string subjectDescribe;
    public string productId;
    public double amout;
}
