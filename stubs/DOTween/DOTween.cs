// Stand-in for DOTween's DG.Tweening.DOTween (the tween engine's static entry point). GameplayContext imports
// DG.Tweening but src calls none of its members or extension methods; this type gives the namespace a body.
namespace DG.Tweening
{
    public static class DOTween
    {
    }
}
