// Stand-in for Firebase's Firebase.DependencyStatus: whether Firebase can run on the device.
namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }
}
