// Stand-in for the DG.Tweening asset: src/ only names the namespace. Another assembly sees a
// namespace only through a type in it, so it holds one empty internal class.
namespace DG.Tweening {
    internal static class DOTween { }
}
