// Stand-in for Firebase's Firebase.FirebaseApp: the dependency check finishes at once with Available (the stand-ins
// need nothing more).
using System.Threading.Tasks;

namespace Firebase
{
    public class FirebaseApp
    {
    }
}
