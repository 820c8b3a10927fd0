/// <summary>
/// The server's answer code in every response (BaseServerResponse.ErrorCode).
/// </summary>
/// <remarks>
/// None (0) is what a response holds when no code was read: a connection failure builds
/// a fresh response and sets only IsConnectionFailure, so it must not read as OK.
/// </remarks>
public enum ErrorCodeType
{
    None = 0,
    OK = 1,
    SessionExpired,
    OldGameClient,
    FBTokenInvalid,
    AttemptToFBConnectOnNewUser,
    NotEnoughCash
}
