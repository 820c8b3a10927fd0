namespace PirateKings.Framework.Services
{
    /// <summary>
    /// Keeps the challenge points shown in step with the server (ChallengePointsSyncService).
    /// </summary>
    public interface IChallengePointsSyncService
    {
        void Initialize();
    }
}
