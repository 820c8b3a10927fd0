namespace PirateKings.Game.MyPirateAvatar.DataTypes
{
    // Payload of PlayerPirateAvatarLocationChangedSignal; no caller in src names a value.
    public enum PirateAvatarLocationType
    {
    }
}
