// Stand-in for the IronSource SDK's IronSourceError: why an ad call failed.
public class IronSourceError
{
    public IronSourceError(int errorCode, string errorDescription)
    {
        ErrorCode = errorCode;
        ErrorDescription = errorDescription;
    }

    public int ErrorCode { get; private set; }

    public string ErrorDescription { get; private set; }

    public override string ToString()
    {
        return ErrorCode + " : " + ErrorDescription;
    }
}
