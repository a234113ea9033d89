/// <summary>
/// A UI message: a UIMessageDefine ID and three integer parameters.
/// </summary>
public class UIMessage
{
    public UIMessageDefine messageID;
    public int param1;
    public int param2;
    public int param3;
}
