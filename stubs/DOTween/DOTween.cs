// Stand-in of the DOTween library (DG.Tweening). The game's scripts only import the namespace (G13LineCtrl.cs) and call
// none of its members, so the namespace holds just its static entry class, empty.
namespace DG.Tweening
{
    public static class DOTween { }
}
